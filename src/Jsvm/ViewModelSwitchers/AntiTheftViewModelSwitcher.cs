/*
 * Switches the Anti-Theft menu item between its intro and main view models and tracks whether an
 * activation is running. The constructor subscribes to the shared application's
 * internet-connection and anti-theft status events. ActivateAntiTheft sets the in-progress flag
 * before asking the application to activate, and a later status change clears the flag and is
 * re-raised to this switcher's own listeners.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Scripting.JavaScript;
using MacCleaner2.Jsvm.ViewModels;
using MacCleaner2.Resources;
using Util.Statistics;
using McModel.Model;

namespace MacCleaner2.Jsvm.ViewModelSwitchers
{
	public class AntiTheftViewModelSwitcher: ViewModelSwitcher
	{
		public AntiTheftViewModelSwitcher (MCJsApplication app)
			: base (app, MenuItemId.AntiTheft)
		{
			var mainApp = MacCleaner2Application.SharedApplication;
		    mainApp.Observers_InternetConnection_Toggled += HandleInternetConnectionStateToggled;
			mainApp.AntiTheftStatusChanged += HandleAntiTheftStatusChanged;
		}

		public event EventHandler<AntitheftStatusChangedEventArgs> AntiTheftStatusChanged;

		public event EventHandler<EventArgs> ProcessStartedOrStoped;

		public bool IsInProcess
		{
			get
			{
				return _isInProcess;
			}
			set
			{
				// ProcessStartedOrStoped is raised only on a real change, so setting the same
				// value twice notifies nobody.
				if (_isInProcess == value)
					return;
				_isInProcess = value;
				EventArgs.Empty.Raise (this, ref ProcessStartedOrStoped);
			}
		}
		
		private void HandleAntiTheftStatusChanged (object sender, AntitheftStatusChangedEventArgs e)
		{
			// Clearing the flag raises ProcessStartedOrStoped before the status event is passed
			// on, so by the time listeners see the new status the process already reads as ended.
			IsInProcess = false;
			e.Raise (this, ref AntiTheftStatusChanged);
		}
		
		private void HandleInternetConnectionStateToggled (object sender, InternetConnectionStateChangedEventArgs e)
		{
			var app = MacCleaner2Application.SharedApplication;
			// The view returns to its initial state only when the connection comes back while the
			// main view is showing and no user is logged on; other toggles are ignored.
			if (e.IsConnected && CurrentViewModel.Type == ViewModelType.AntiTheftMain && app.IsLoggedOn () == false)
				SwitchToInitialView ();
		}

		public void ActivateAntiTheft ()
		{
			IsInProcess = true;
			MacCleaner2Application.SharedApplication.ActivateAntiTheft ();
		}
		
		protected override MCJsMenuItem CreateMenuItem ()
		{
			return CreateMenuItemImpl (MenuItemResources.AntiTheftLabel, MenuItemResources.AntiTheftImage);
		}
		
		protected override ViewModelType GetViewModelType ()
		{
			return ViewType == ViewType.Intro ? ViewModelType.AntiTheftIntro : ViewModelType.AntiTheftMain;
		}

		protected override MCJsViewModel CreateViewModel (ViewModelType type)
		{
			return MCJsAntiTheftViewModel.Create (this, type);
		}

		protected override IReadOnlyList<ViewModelType> ViewModelTypes
		{
			get
			{
				return _viewModelTypes;
			}
		}

		bool _isInProcess;

		static readonly ViewModelType[] _viewModelTypes =
		{
			ViewModelType.AntiTheftIntro,
			ViewModelType.AntiTheftMain,
		};
	}
}
