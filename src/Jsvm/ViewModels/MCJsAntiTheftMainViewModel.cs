/*
 * Backs the anti-theft main page. It hands the JavaScript view a fixed AntiTheftMainInitialInfo,
 * forwards switcher events to two JavaScript events, and exposes calls for activation and for
 * opening the account, terms and privacy links. The constructor subscribes to the switcher's
 * process and status events and to the application's log-on changes, so these handlers run
 * whenever those sources raise them. One error window is shared through a Lazy field: it is built
 * on first use, and the same instance is returned to JavaScript and reused for every denial
 * message.
 */
using System;
using McModel.Model;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.MonoMac.Foundation;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using MacCleaner2.Resources;
using MacCleaner2.Jsvm.Windows;
using MacCleaner2.Jsvm.ViewModelSwitchers;

namespace MacCleaner2.Jsvm.ViewModels
{
	[JsClass("JsAntiTheftMainViewModel")]
	public class MCJsAntiTheftMainViewModel : MCJsAntiTheftViewModel
	{
		#region Constructor

		public MCJsAntiTheftMainViewModel(AntiTheftViewModelSwitcher switcher)
			: base(switcher, ViewModelType.AntiTheftMain)
		{
			_initialInfo = new AntiTheftMainInitialInfo();
			_errorWindow = new Lazy<MCJsErrorWindow>(() => new MCJsErrorWindow(this.App, null));

			var app = MacCleaner2Application.SharedApplication;
			app.LogOnStateChanged += (sender, e) =>
				{
					if (!e.IsLoggedOn)
					{
						// CloseErrorWindow goes through _errorWindow.Value, so a log-off that
						// happens before any error still constructs the window before closing it.
						CloseErrorWindow();
					}
				};

			// The event arguments are ignored; the current Switcher.IsInProcess is read at the
			// moment the event fires and sent to JavaScript.
			switcher.ProcessStartedOrStoped += (sender, e) => RaiseProcessStartedOrStoped(Switcher.IsInProcess);
			switcher.AntiTheftStatusChanged += HandleAntiTheftStatusChanged;
		}

		#endregion

		#region Internal properties

		protected override object InitialInfo { get { return _initialInfo; } }

		#endregion

		#region Event handling
		
		void HandleAntiTheftStatusChanged(object sender, AntitheftStatusChangedEventArgs e)
		{
			// Confirm raises onAntiTheftActivated, and Denied opens the error window with the
			// fixed title, message and image; any other status is ignored.
			switch (e.Status)
			{
				case AntitheftStatus.Confirm:
					GUILogger.JsEvent("_onAntiTheftActivated");
					_onAntiTheftActivated.Raise();
					break;
				case AntitheftStatus.Denied:
					ShowErrorWindow(AntiTheftMainResources.ErrorWindowTitle, AntiTheftMainResources.ErrorWindowMessage, AntiTheftMainResources.ErrorWindowImage);
					break;
			}
		}

		void RaiseProcessStartedOrStoped(bool isInProcess)
		{
			GUILogger.JsEvent(String.Format("_onProcessStartedOrStoped: {0}", isInProcess));
			// The bool is turned into an NSNumber to fit the event's NSNumber argument, while the
			// JsEvent attribute declares it as bool for the script side.
			_onProcessStartedOrStoped.Raise(CNConsts.NumberFromBool(isInProcess));
		}
		
		void ShowErrorWindow(string title, string message, string pathToImage)
		{
			var viewModel = _errorWindow.Value;
			viewModel.Title = title;
			viewModel.Message = message;
			viewModel.Image = pathToImage;
			viewModel.Open();
		}

		void CloseErrorWindow()
		{
			var viewModel = _errorWindow.Value;
			viewModel.Close();
		}

		#endregion

		#region Internal JS API

		[JsEvent("onAntiTheftActivated")]
		[Connect("onAntiTheftActivated")]
		CNJsEvent<CNJsEventArgs> Js_OnAntiTheftActivated
		{
			get { return GetOrCreateEvent(ref _onAntiTheftActivated); }
		}

		[JsEvent("onProcessStartedOrStoped", ArgType = typeof(bool))]
		[Connect("onProcessStartedOrStoped")]
		CNJsEvent<NSNumber> Js_OnProcessStartedOrStoped
		{
			get { return GetOrCreateEvent(ref _onProcessStartedOrStoped); }
		}

		[JsMethod("errorWindowViewModel")]
		MCJsErrorWindow Js_GetErrorWindowViewModel()
		{
			return _errorWindow.Value;
		}

		[JsMethod("isInProcess", ReturnType = typeof(bool))]
		NSNumber Js_IsInProcess()
		{
			return NSNumber.FromBoolean(Switcher.IsInProcess);
		}

		/// <summary>
		/// Returns this view model rather than a result; the page learns of Confirm or Denied only
		/// through the status handler above.
		/// </summary>
		[JsMethod("activateAntiTheft")]
		MCJsAntiTheftMainViewModel Js_ActivateAntiTheft()
		{
			GUILogger.JsCall("activateAntiTheft: ");
			Switcher.ActivateAntiTheft();
			return this;
		}

		[JsMethod("openAccountLink")]
		MCJsAntiTheftMainViewModel Js_OpenAccountLink()
		{
			GUILogger.JsCall("openAccountLink");
			ApplicationHelper.OpenAccountLink(App);
			return this;
		}

		[JsMethod("openTermsOfUse")]
		MCJsAntiTheftMainViewModel Js_OpenTermsOfUse()
		{
			GUILogger.JsCall("openTermsOfUse");
			ApplicationHelper.OpenTermOfUseLink(App);
			return this;
		}

		[JsMethod("openPrivacyPolicy")]
		MCJsAntiTheftMainViewModel Js_OpenPrivacyPolicy()
		{
			GUILogger.JsCall("openPrivacyPolicy");
			ApplicationHelper.OpenPrivacyPolicyLink(App);
			return this;
		}

		#endregion

		#region Fields

		readonly AntiTheftMainInitialInfo _initialInfo;
		readonly Lazy<MCJsErrorWindow> _errorWindow;

		CNJsEvent<CNJsEventArgs> _onAntiTheftActivated;
		CNJsEvent<NSNumber> _onProcessStartedOrStoped;

		#endregion
	}
}
