/*
 * Drives the license activation window shown by the script. The script calls activate: with the
 * typed code; undefined or blank input is rejected at once through onError, otherwise the code
 * goes to the application's activation request, whose callback maps the ActivationResult to either
 * onSuccessfulResult or an onError message. The window also closes itself whenever the application
 * reports that the internet connection went down, and serves an ActivationWindowInitialInfo as its
 * initial info.
 */
using ApplicationFramework.Licensing;
using MonoMac.Foundation;
using System;
using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;

namespace MacCleaner2.Jsvm.Windows
{
    [JsClass("JsActivationWindow")]
    public class MCJsActivationWindow : MCJsWindow
    {
        #region Constructors

        public MCJsActivationWindow(MCJsApplication app, Action<WindowType, bool> notificationCallback)
            : base(app, WindowType.Activation, notificationCallback)
        {
            // Closing on disconnect is harmless when the window is not open, because Close does
            // nothing unless the window is open.
            MacCleaner2Application.SharedApplication.Observers_InternetConnection_Toggled +=
                (sender, e) =>
                    {
                        if (!e.IsConnected)
                            Close();
                    };

            _initialInfo = new ActivationWindowInitialInfo();
        }

        #endregion

        #region Js Events

        /// <summary>
        /// Both events are created on first access by GetOrCreateEvent, which stores them into the
        /// fields that the methods below raise.
        /// </summary>
        [JsEvent("onError")]
        [Connect("onError")]
        CNJsEvent<NSString> Js_OnError
        {
            get
            {
                return GetOrCreateEvent(ref _onError);
            }
        }

        [JsEvent("onSuccessfulResult")]
        [Connect("onSuccessfulResult")]
        CNJsEvent<NSString> Js_OnSuccessfulResult
        {
            get
            {
                return GetOrCreateEvent(ref _onSuccessfulResult);
            }
        }

        #endregion
        
        #region Initial Info

        protected override object InitialInfo
        {
            get
            {
                return _initialInfo;
            }
        }

        #endregion
        
        #region Js Methods

        [JsMethod("activate:")]
        MCJsActivationWindow Js_CheckActivationCode(
            [JsParameter("activationCode", typeof(NSString))] NSObject nsActivationCode)
        {
            // The click is counted before validation, so blank submissions are recorded as well.
            App.StatisticsHelper.OnSecondaryWindowButtonClicked(
                EventParameter.Button_Activate.ToString(),
                EventParameter.Window_Activation.ToString(),
                string.Empty);
            
            string activationCode = nsActivationCode.ToString();

            // Rejects undefined values and whitespace-only input such as "   ", raising the
            // required-code message without starting activation; the method still returns this so
            // script calls can chain.
            if (WebHelper.IsUndefined(nsActivationCode) || string.IsNullOrWhiteSpace(activationCode))
            {
                GUILogger.JsEvent(string.Format("_onError: {0}", Resources.ActivationWindowResources.ActivationCodeIsRequired));

                _onError.Raise((NSString)Resources.ActivationWindowResources.ActivationCodeIsRequired);

                return this;
            }

            GUILogger.JsCall(string.Format("activate: {0}", activationCode));

            // The outcome is not returned here; it is delivered to ActivationCallback.
            Activate(activationCode);

            return this;
        }

        [JsMethod("openActivationLink")]
        MCJsActivationWindow Js_OpenActivationLink()
        {
            GUILogger.JsCall("openActivationLink");

            ApplicationHelper.OpenActivationLink(App, null);

            return this;
        }

        /// <summary>
        /// The continue button and link only record statistics under distinct button names; neither
        /// changes window state.
        /// </summary>
        [JsMethod("onContinueButtonClicked")]
        void Js_OnContinueButtonClicked()
            {
                App.StatisticsHelper.OnButtonClicked("ActivationContinueButton");
            }

        [JsMethod("onContinueLinkClicked")]
        void Js_OnContinueLinkClicked()
            {
                App.StatisticsHelper.OnButtonClicked("ActivationContinueButtonLink");
            }

        #endregion

        #region Auxulary

        void Activate(string activationCode)
        {
            GUILogger.Info("App activation requested.");

            MacCleaner2Application.SharedApplication.ActivateAsync(activationCode, ActivationCallback);
        }

        /// <summary>
        /// Turns an ActivationResult into exactly one script event: Activated raises
        /// onSuccessfulResult with the valid-code text, and every other value raises onError with a
        /// message chosen below.
        /// </summary>
        void ActivationCallback(ActivationResult result)
        {
            GUILogger.Info(string.Format("App activation result: {0}", result));

            if (result == ActivationResult.Activated)
            {
                GUILogger.JsEvent(string.Format("_onSuccessfulResult: {0}", Resources.ActivationWindowResources.ActivationCodeIsValid));

                _onSuccessfulResult.Raise((NSString)Resources.ActivationWindowResources.ActivationCodeIsValid);
            }
            else
            {
                string error;

                switch (result)
                {
                    // An invalid code and an invalid result share one message, e.g.
                    // ResultIsNotValid yields the ActivationCodeIsNotValid text.
                    case ActivationResult.ActivationCodeIsNotValid:
                    case ActivationResult.ResultIsNotValid:
                        error = Resources.ActivationWindowResources.ActivationCodeIsNotValid;
                        break;
                    case ActivationResult.NoInternetConnection:
                        error = Resources.ActivationWindowResources.NoInternetConnectionError;
                        break;
                    case ActivationResult.ActivationsLimitReached:
                        error = Resources.ActivationWindowResources.LimitReachedError;
                        break;
                    case ActivationResult.ActivationFailed:
                    case ActivationResult.Unexpected:
                        error = Resources.ActivationWindowResources.ActivationFailedError;
                        break;
                    // Any result value not listed above falls back to the generic failure message,
                    // the same one used for ActivationFailed and Unexpected.
                    default:
                        error = Resources.ActivationWindowResources.ActivationFailedError;
                        break;
                }

                GUILogger.JsEvent(string.Format("_onError: {0}", error));

                _onError.Raise((NSString)error);
            }
        }

        #endregion

        #region Fields

        readonly ActivationWindowInitialInfo _initialInfo;

        CNJsEvent<NSString> _onError;
        CNJsEvent<NSString> _onSuccessfulResult;

        #endregion
    }
}
