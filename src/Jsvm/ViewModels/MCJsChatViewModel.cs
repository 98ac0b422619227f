/*
 * Creates chat view models by type and exposes the switcher's shared chat client to JavaScript
 * through getChatClient.
 */
using System;
using Util;
using Util.JavaScript;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsChatViewModel")]
	public class MCJsChatViewModel : MCJsViewModel
	{
		protected MCJsChatViewModel(ViewModelSwitchers.ChatViewModelSwitcher switcher, ViewModelType type)
			: base(switcher, type)
		{
		}

		public static MCJsViewModel Create(ViewModelSwitchers.ChatViewModelSwitcher switcher, ViewModelType type)
		{
			// Only ChatMain is supported; any other type throws ArgumentException with the type in
			// its message.
			switch(type)
			{
				case ViewModelType.ChatMain:
					return new MCJsChatMainViewModel(switcher);

				default:
					throw new ArgumentException("Invalid view model type: {0}.".FormatInvariant(type));
			}
		}

		/// <summary>
		/// Hides the base property with a typed cast. The cast holds because this class can only be
		/// constructed with a ChatViewModelSwitcher.
		/// </summary>
		public new ViewModelSwitchers.ChatViewModelSwitcher Switcher
		{
			get { return (ViewModelSwitchers.ChatViewModelSwitcher)base.Switcher; }
		}
	}

	[JsClass("JsChatMainViewModel")]
	public class MCJsChatMainViewModel : MCJsChatViewModel
	{
		public MCJsChatMainViewModel(ViewModelSwitchers.ChatViewModelSwitcher switcher) : base(switcher, ViewModelType.ChatMain)
		{

		}

		[JsMethod("getChatClient")]
		MCJsChatClient Js_GetChatClient()
		{
			// The first call creates the switcher's lazy client, and later calls return that same
			// instance.
			return Switcher.ChatClient;
		}
	}
}
