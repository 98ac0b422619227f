/*
 * Backs the result stage of the find-and-fix flow and exposes it to script under the name
 * JsFindFixResultViewModel. The constructor attaches to two application-wide events: an anti-theft
 * status of Active is logged and forwarded as a script event, and a license status of Trial while
 * this view model is enabled records a secondary-window statistic. OnEnabled repeats the Trial
 * check for a view that is enabled after the license changed, and uses _isTrialWindowShown to skip
 * a second record. GetUpdateInfo refreshes one shared update object only while enabled. The script
 * methods open the activation window, track the live-chat flag, select the anti-theft menu item
 * and report button clicks and window toggles to statistics.
 */
using System;
using MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;
using McModel.Model;
using ApplicationFramework.Licensing;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Jsvm.Windows;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsFindFixResultViewModel")]
	sealed class MCJsFindFixResultViewModel : MCJsFindFixViewModel
	{
		public MCJsFindFixResultViewModel(FindFixViewModelSwitcher switcher)
			: base(switcher, ViewModelType.FindFixResult)
		{
			_initialInfo = new FindFixResultInitialInfo();
			_updateInfo = new FindFixResultUpdateInfo(this);
			// Live chat counts as not interrupted only on the application's first launch; on every
			// later launch the flag starts true and stays true until script calls startLiveChat.
			_isLiveChatInterrupted = !MacCleaner2Application.SharedApplication.IsFirstLaunch;
			MacCleaner2Application.SharedApplication.AntiTheftStatusChanged += delegate(Object sender,
				AntitheftStatusChangedEventArgs e)
			{
				// Only a change to Active reaches script; every other anti-theft status is dropped
				// here.
				if (e.Status != AntitheftStatus.Active)
					return;
				GUILogger.JsEvent(nameof(_onAntiTheftActivated));
				_onAntiTheftActivated.Raise();
			};
			MacCleaner2Application.SharedApplication.LicenseStatusChanged += delegate(Object sender,
				LicenseStatusChangedEventArgs e)
			{
				// Changes that arrive while disabled are ignored here; OnEnabled checks the
				// license again when the view is enabled.
				if (!IsEnabled)
					return;
				if (e.Status == LicenseStatus.Trial)
				{
					_isTrialWindowShown = true;
					App.StatisticsHelper.OnSecondaryWindowShown(
						EventParameter.TrialIssuesLimitExceedWindow.ToString());
				}
			};
		}

		protected override void OnEnabled()
		{
			// Records the trial window only if it was not already recorded by this method or by
			// the license handler. For example, enabling twice during a trial records it once.
			var toggleTrialWindow = !_isTrialWindowShown &&
				App.MainApp.LicenseStatus == LicenseStatus.Trial;
			if (toggleTrialWindow)
			{
				_isTrialWindowShown = true;
				App.StatisticsHelper.OnSecondaryWindowShown(
					EventParameter.TrialIssuesLimitExceedWindow.ToString());
			}
		}
			
		protected override Object InitialInfo => _initialInfo;

		protected override Object GetUpdateInfo()
		{
			// The same _updateInfo instance is returned either way; while disabled it is not
			// refreshed, so script gets the values from the last enabled update.
			if (!IsEnabled)
				return _updateInfo;
			_updateInfo.Update();
			return _updateInfo;
		}

		void ShowRegistrationWindow()
		{
			App.ShowRegistrationWindow(RegistrationWindowType.ContinueFix,
				RegistrationWindowState.SignUp, delegate
				{
					Service.FixIssues();
				});
		}

		void SelectSystemStatus()
		{
			var item = App.GetMenuItem(MenuItemId.SystemStatus);
			App.SelectMenuItem(item);
		}

		public Boolean IsInstantActivationVisible => Switcher.IsInstantActivationVisible(this);

		[JsEvent(JsEventNames.AntiTheftActivated)]
		[Connect(GUIEvents.AntiTheftActivated)]
		CNJsEvent<CNJsEventArgs> Js_OnAntiTheftActivated => GetOrCreateEvent(ref _onAntiTheftActivated);

		#region JS Methods
		
		[JsMethod("activate")]
		MCJsFindFixResultViewModel Js_Activate()
		{
			GUILogger.JsCall("activate");
			App.ShowActivationWindow();
			return this;
		}

		[JsMethod("startLiveChat")]
		MCJsFindFixResultViewModel Js_StartLiveChat()
		{
			// Nothing in this class sets the flag back to true after construction.
			_isLiveChatInterrupted = false;
			return this;
		}
		
		[JsMethod("isLiveChatInterrupted", ReturnType = typeof(Boolean))]
		NSNumber Js_IsLiveChatInterrupted()
		{
			return NSNumber.FromBoolean(_isLiveChatInterrupted);
		}

		[JsMethod("selectAntiTheft")]
		MCJsFindFixResultViewModel Js_SelectAntiTheft()
		{
			GUILogger.JsCall("selectAntiTheft");
			var item = App.GetMenuItem(MenuItemId.AntiTheft);
			App.SelectMenuItem(item);
			return this;
		}

		[JsMethod("isAntiTheftActivated", ReturnType = typeof(Boolean))]
		NSNumber Js_IsAntiTheftActivated()
		{
			return NSNumber.FromBoolean(MacCleaner2Application.SharedApplication.IsAntiTheftActivated);
		}

		[JsMethod("toggleTrialIssuesLimitExceedWindow:", ReturnType = typeof(Boolean))]
		NSNumber Js_ToggleTrialIssuesLimitExceedWindow([JsParameter("isTrialOpen", typeof(Boolean))]
			NSObject obj)
		{
			// Returns false when script passed no value or a non-number, and true once the toggle
			// has been sent to statistics. For example, isTrialOpen true reports
			// OnSecondaryWindowToggled(true, "TrialIssuesLimitExceedWindow" as named by
			// EventParameter).
			if (!VerifyDefined(obj, "obj"))
				return false;
			var isTrialOpen = Cast<NSNumber>(obj);
            if (isTrialOpen == null)
                return false;
			var toggle = isTrialOpen.BoolValue;
			App.StatisticsHelper.OnSecondaryWindowToggled(toggle,
				EventParameter.TrialIssuesLimitExceedWindow.ToString());
			return true;
		}

		[JsMethod("onButtonClicked:a1:")]
		void Js_onButtonClicked([JsParameter("buttonName", typeof(String))] NSObject buttonName,
			[JsParameter("tag", typeof(String))] NSObject tag)
		{
			// A missing or non-string argument becomes null through the as cast and is reported
			// with NotifyError, as is blank text; no statistic is sent then.
			var buttonNameArg = buttonName as NSString;
			if (String.IsNullOrWhiteSpace(buttonNameArg))
			{
				NotifyError("ButtonName is empty.");
				return;
			}
			// The tag is optional: a missing or non-string value is passed on as null.
			var tagArg = tag as NSString;
			App.StatisticsHelper.OnButtonClicked(buttonNameArg, tagArg);
		}
		
		#endregion

		#region Members

		Boolean _isLiveChatInterrupted;
		/// <summary>
		/// Set once the trial window has been recorded; nothing in this class clears it.
		/// </summary>
		Boolean _isTrialWindowShown;
		readonly FindFixResultInitialInfo _initialInfo;
		readonly FindFixResultUpdateInfo _updateInfo;
		/// <summary>
		/// Filled lazily by GetOrCreateEvent when script first reads Js_OnAntiTheftActivated.
		/// </summary>
		CNJsEvent<CNJsEventArgs> _onAntiTheftActivated;

		#endregion
	}
}
