/*
 * Serves as the shared base for every Find and Fix view model and as the factory that picks the
 * concrete one for a view model type. Each instance reaches its switcher and its
 * AutoCleanupService through the base-class properties. Its script methods pass the no-internet
 * window and chat client along from the switcher, provide chat settings created once per instance,
 * and open the team link.
 */
using System;
using MacCleaner2;
using MacCleaner2.Jsvm;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Conversations;
using MonoMac.Foundation;
using Util;
using Util.MonoMac;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting;
using Util.Scripting.JavaScript;
using McModel;
using McModel.LiteModel;
using McEngine;
using MacCleaner2.Jsvm.ViewModels;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsFindFixViewModel")]
	internal abstract class MCJsFindFixViewModel: MCJsNodeBasedViewModel
	{
		#region Constructors

		/// <summary>
		/// switcher must not be null, because switcher.Service is read before the base constructor
		/// runs.
		/// </summary>
		protected MCJsFindFixViewModel(FindFixViewModelSwitcher switcher, ViewModelType type)
			: base(switcher, switcher.Service, type)
		{
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Covers exactly five types: intro, start, scan, chat and result. Any other value,
		/// SystemStatus for example, throws ArgumentException.
		/// </summary>
		public static MCJsViewModel Create(FindFixViewModelSwitcher switcher, ViewModelType type)
		{
			switch (type)
			{
				case ViewModelType.FindFixIntro: return new MCJsFindFixIntroViewModel(switcher);
				case ViewModelType.FindFixStart: return new MCJsFindFixStartViewModel(switcher);
				case ViewModelType.FindFixScan: return new MCJsFindFixScanViewModel(switcher);
				case ViewModelType.FindFixChat: return new MCJsFindFixChatViewModel(switcher);
				case ViewModelType.FindFixResult: return new MCJsFindFixResultViewModel(switcher);
				default: throw new ArgumentException(string.Format("Invalid view model type: {0}.", type));
			}
		}

		#endregion
		#region Properties

		public new FindFixViewModelSwitcher Switcher
		{
			get { return (FindFixViewModelSwitcher)base.Switcher; }
		}

		public new AutoCleanupService Service
		{
			get { return (AutoCleanupService)base.Service; }
		}

		/// <summary>
		/// Built on first read for the purchasing-support chat type and then reused by this
		/// instance.
		/// </summary>
		public MCJsChatSettings ChatSettings
		{
			get
			{
				if (_chatSettings != null)
					return _chatSettings;

				_chatSettings = MCJsChatSettings.Create(ChatType.PurchasingSupport);
				return _chatSettings;
			}
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Returns the switcher's window rather than creating one, so view models of the same
		/// switcher get whatever that switcher holds.
		/// </summary>
		[JsMethod("noInternetWindowViewModel")]
		private MCJsNoInternetWindow Js_GetNoInternetWindowViewModel()
		{
			return Switcher.NoInternetWindow;
		}

		[JsMethod("getChatClient"), GUILoggable]
		private MCJsChatClient Js_GetChatClient()
		{
			return Switcher.ChatClient;
		}

		[JsMethod("getChatSettings"), GUILoggable]
		private MCJsChatSettings Js_GetChatSettings()
		{
			return ChatSettings;
		}

		/// <summary>
		/// Always reports true to script, whatever opening the link did.
		/// </summary>
		[GUILoggable]
		[JsMethod("openTeamLink", ReturnType = typeof(bool))]
		private NSNumber Js_OpenTeamLink()
		{
			ApplicationHelper.OpenTeamLink(App);
			return CNConsts.True;
		}
		#endregion
		#region Fields

		private MCJsChatSettings _chatSettings;

		#endregion
	}
}
