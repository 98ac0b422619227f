/*
 * Binds the chat menu item to a single view model type and owns one lazily created chat client
 * that the chat view models reach through ChatClient.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using Util.JavaScript;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	public class ChatViewModelSwitcher : ViewModelSwitcher
	{
		/// <summary>
		/// Static and shared by every switcher instance; it lists only ChatMain, matching
		/// GetViewModelType.
		/// </summary>
		static readonly ViewModelType[] s_viewModelTypes = new[] { ViewModelType.ChatMain, };

		readonly Lazy<MCJsChatClient> _jsChatClient;

		public ChatViewModelSwitcher(MCJsApplication app)
			: base (app, MenuItemId.Chat)
		{
			// The client is not created until ChatClient is first read. It is named after the
			// application with ".DEBUG" appended, so an application named "X" gives "X.DEBUG".
			this._jsChatClient = new Lazy<MCJsChatClient>(() => MCJsChatClient.Create(string.Format("{0}.DEBUG", App.Name)));
		}

		public MCJsChatClient ChatClient
		{
			get { return this._jsChatClient.Value; }
		}

		protected override MCJsMenuItem CreateMenuItem()
		{
			// The second argument is empty for this item.
			return this.CreateMenuItemImpl("Personal Assistant", string.Empty);
		}

		protected override ViewModelType GetViewModelType()
		{
			return ViewModelType.ChatMain;
		}

		protected override MCJsViewModel CreateViewModel(ViewModelType type)
		{
			return Jsvm.ViewModels.MCJsChatViewModel.Create(this, type);
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get { return s_viewModelTypes; }
		}
	}
}
