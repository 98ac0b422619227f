/*
 * Registration and log-on window that connects a web page to the application's account operations.
 * The constructor subscribes to application events: loss of internet closes the window, sign-up
 * and log-on failures become onError events while the window is open, and a successful log-on runs
 * Callback and then closes the window. The JS methods validate the email and password the page
 * sends, and raise onError with a localized message when input is bad. Otherwise they forward the
 * request to App's SignUp, LogOn or RequestPasswordReset, whose results arrive later through the
 * event handlers or a reply callback. The subtype and state set through SetWindowTypeAndState are
 * returned to the page as strings on request.
 */
using System;
using MonoMac.AppKit;
using MonoMac.WebKit;
using MonoMac.Foundation;
using Util;
using Util.Scripting.JavaScript;
using McModel;
using McEngine;
using Util.MonoMac;
using Util.Net.Auth;
using Util.MonoMac.WebKit;
using MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.Windows
{
	[JsClass("JsRegistrationWindow")]
	public class MCJsRegistrationWindow : MCJsWindow
	{
		/// <summary>
		/// Built once per window and handed to the page through the InitialInfo override.
		/// </summary>
		private readonly RegistrationWindowInitialInfo _initialInfo;
		/// <summary>
		/// Starts as AccessAllFeatures, while _state keeps its enum default until
		/// SetWindowTypeAndState is called.
		/// </summary>
		private RegistrationWindowType _currentWindowType;
		private RegistrationWindowState _state;
		private MacCleaner2Application _mainApplication;
		
		public MCJsRegistrationWindow(MCJsApplication jsApp, MacCleaner2Application mainApplication, Action<WindowType, bool> notificationCallback) : base(jsApp, WindowType.Registration, notificationCallback)
		{
			Check.ArgumentNotNull(mainApplication, "mainApplication");
			
			_mainApplication = mainApplication;

			// Only a lost connection acts here; a restored connection is ignored.
			_mainApplication.Observers_InternetConnection_Toggled += (sender, e) => {
				if (!e.IsConnected)
				{
					Close();
				}
			};

			_initialInfo = new RegistrationWindowInitialInfo();
			
			_currentWindowType = RegistrationWindowType.AccessAllFeatures;
			// These handlers check IsOpened themselves, so failures reported while the window is
			// not open are dropped.
			_mainApplication.SignUpFailed += HandleSignUpFailed;
			_mainApplication.LogOnFailed += HandleLogOnFailed;
			_mainApplication.LogOnStateChanged += HandleLogOnStateChanged;
		}

		/// <summary>
		/// Run on a successful log-on just before the window closes, and set to null in
		/// WindowWillClose.
		/// </summary>
		public Action Callback { get; set; }

		/// <summary>
		/// No event is raised here; the page picks up the new values only when it calls subtype or
		/// state.
		/// </summary>
		public void SetWindowTypeAndState(RegistrationWindowType type, RegistrationWindowState state)
		{
			_currentWindowType = type;
			_state = state;
		}
		
		#region Overrides
		protected override object InitialInfo
		{
			get
			{
				return _initialInfo;
			}			
		}

		/// <summary>
		/// Clearing Callback here stops a later log-on from running a callback left over from an
		/// earlier opening.
		/// </summary>
		protected override void WindowWillClose()
		{
			Callback = null;
		}
		#endregion

		#region Handlers
		private void HandleSignUpFailed(object sender, AuthenticationFailedEventArgs e)
		{
			if (IsOpened)
			{
				RaiseOnError(e.FailureReason);
			}
		}

		/// <summary>
		/// A failed log-on always shows the same invalid-combination message, whatever the cause.
		/// </summary>
		private void HandleLogOnFailed(object sender, EventArgs e)
		{
			if (IsOpened)
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.EnteredCombinationIsNotValid));
				_onError.Raise((NSString)RegistrationWindowResources.EnteredCombinationIsNotValid);
			}
		}

		/// <summary>
		/// Log-offs are ignored. Callback is read before Close, because WindowWillClose sets it to
		/// null.
		/// </summary>
		private void HandleLogOnStateChanged(object sender, LogOnStateEventArgs e)
		{
			if (e.IsLoggedOn)
			{
				if (Callback != null)
				{
					Callback();
				}
				
				Close();
			}			
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Maps a failure reason to a message; for example, InvalidPassword gives
		/// EnteredCombinationIsNotValid. EmailExists and EmailIsAlreadyUsed share one text, and any
		/// reason without a case falls back to UnknownError.
		/// </summary>
		private void RaiseOnError(AuthenticationFailedReason reason)
		{
			string message = RegistrationWindowResources.UnknownError;
			switch(reason)
			{
				case AuthenticationFailedReason.EmailNotFound:
					message = RegistrationWindowResources.EmailNotFound;
					break;
				case AuthenticationFailedReason.EmailNotConfirmed:
					message = RegistrationWindowResources.EmailNotConfirmed;
					break;
				case AuthenticationFailedReason.EmailExists:
				case AuthenticationFailedReason.EmailIsAlreadyUsed:
	            	message = RegistrationWindowResources.EmailIsAlreadyUsed;
					break;
				case AuthenticationFailedReason.InvalidPassword:
	            	message = RegistrationWindowResources.EnteredCombinationIsNotValid;
					break;
			}
			
			GUILogger.JsEvent(String.Format("_onError: {0}", message));
			_onError.Raise((NSString)message);	
		}
		#endregion

		#region JS event
		/// <summary>
		/// The event is created lazily on first access through GetOrCreateEvent and stored in
		/// _onError, which the handlers raise directly.
		/// </summary>
		[JsEvent("onError")]
		[Connect("onError")]
		private CNJsEvent<NSString> Js_OnError
		{
			get
			{
				return GetOrCreateEvent<NSString>(ref _onError);
			}
		}
		private CNJsEvent<NSString> _onError;

		[JsEvent("onPasswordRestoreMailSent")]
		[Connect("onPasswordRestoreMailSent")]
		private CNJsEvent<NSString> Js_OnPasswordRestoreMailSent
		{
			get
			{
				return GetOrCreateEvent<NSString>(ref _onPasswordRestoreMailSent);
			}
		}
		private CNJsEvent<NSString> _onPasswordRestoreMailSent;
		#endregion JS event

		#region JS methods
		/// <summary>
		/// shouldSubscribe counts as true only when it arrives as an NSNumber whose BoolValue is
		/// true; any other object counts as false. Email checks run in order: a missing or blank
		/// email gives EmailIsRequired, a malformed one gives WrongEmailAddress, and anything else
		/// goes to SignUp. The method returns this so calls can be chained.
		/// </summary>
		[JsMethod("signUp:a1:")]
		private MCJsRegistrationWindow Js_SignUp
		(
			[JsParameter("email", typeof(NSString))] NSObject nsEmail,
            [JsParameter("shouldSubscribe", typeof(bool))] NSObject shouldSubscribeObject
		)
		{
			var numberObject = shouldSubscribeObject as NSNumber;
			var isSubscribable = false;

			if (numberObject != null)
			{
				isSubscribable = numberObject.BoolValue;
			}
			var email = nsEmail.ToString();
			
			if (nsEmail.IsUndefined() || String.IsNullOrWhiteSpace(email))
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.EmailIsRequired));
				_onError.Raise((NSString)RegistrationWindowResources.EmailIsRequired);
			}
			else if (!email.IsEmailCorrect())
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.WrongEmailAddress));
				_onError.Raise((NSString)RegistrationWindowResources.WrongEmailAddress);
			}
			else
			{
				Console.WriteLine("TODO: shouldSubscribe {0}", isSubscribable);
				this.App.SignUp(email, isSubscribable);
			}

			return this;
		}

		/// <summary>
		/// Both fields are required, and whitespace-only text counts as missing. The email format
		/// is checked only after both fields are present, and a rejected LogOn comes back through
		/// HandleLogOnFailed.
		/// </summary>
		[JsMethod("logIn:a1:")]
		private MCJsRegistrationWindow Js_LogIn([JsParameter("email", typeof(NSString))] NSObject nsEmail,
		                                        [JsParameter("password", typeof(NSString))] NSObject nsPassword)
		{
			var email = nsEmail.ToString();
			var password =  nsPassword.ToString();

			if (nsEmail.IsUndefined() || nsPassword.IsUndefined() ||
			    String.IsNullOrWhiteSpace(email) || String.IsNullOrWhiteSpace(password))
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.EnterUsernameAndPassword));
				_onError.Raise((NSString)RegistrationWindowResources.EnterUsernameAndPassword);
			}
			else if (!email.IsEmailCorrect())
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.WrongEmailAddress));
				_onError.Raise((NSString)RegistrationWindowResources.WrongEmailAddress);
			}
			else
			{
				this.App.LogOn(email, password);
			}

			return this;
		}

		/// <summary>
		/// Requests a password-reset mail using the same email checks as sign-up. When the reply
		/// callback gets null, the page receives onPasswordRestoreMailSent with CheckYourInbox;
		/// when it gets an exception, its FailureReason goes through RaiseOnError.
		/// </summary>
		[JsMethod("send:")]
		private MCJsRegistrationWindow Js_Send([JsParameter("email", typeof(NSString))] NSObject nsEmail)
		{
			String email = nsEmail.ToString();
			
			if(nsEmail.IsUndefined() || String.IsNullOrWhiteSpace(email))
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.EmailIsRequired));
				_onError.Raise((NSString)RegistrationWindowResources.EmailIsRequired);
			}
			else if(!email.IsEmailCorrect())
			{
				GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.WrongEmailAddress));
				_onError.Raise((NSString)RegistrationWindowResources.WrongEmailAddress);
			}		
			else
			{
				this.App.RequestPasswordReset(email, 
					(ex) => {
						if(ex != null)
						{
							this.RaiseOnError(ex.FailureReason);
						}
						else
						{
							GUILogger.JsEvent(String.Format("_onError: {0}", RegistrationWindowResources.CheckYourInbox));
							_onPasswordRestoreMailSent.Raise((NSString)RegistrationWindowResources.CheckYourInbox);
						}
					});
			}

			return this;
		}
		
		[JsMethod("logInWithFaceBook")]
		private MCJsRegistrationWindow Js_LogInWithFaceBook()
		{
			return this;
		}

		/// <summary>
		/// Opens the link through ApplicationHelper and returns this for chaining;
		/// openPrivacyPolicy below works the same way.
		/// </summary>
		[JsMethod("openTermsOfUse")]
		private MCJsRegistrationWindow Js_OpenTermsOfUse()
		{
			GUILogger.JsCall("openTermsOfUse");
			
			ApplicationHelper.OpenTermOfUseLink(this.App);

			return this;
		}

		[JsMethod("openPrivacyPolicy")]
		private MCJsRegistrationWindow Js_OpenPrivacyPolicy()
		{
			GUILogger.JsCall("openPrivacyPolicy");

			ApplicationHelper.OpenPrivacyPolicyLink(this.App);

			return this;
		}
		
		/// <summary>
		/// Returns the string form of _currentWindowType, set in the constructor or by
		/// SetWindowTypeAndState.
		/// </summary>
		[JsMethod("subtype")]
		private NSString Js_GetWindowSubtype()
		{
			return (NSString)EnumHelper.GetJsRepresentationOf(_currentWindowType);
		}
		
		[JsMethod("state")]
		private NSString Js_GetWindowState()
		{
			return (NSString)EnumHelper.GetJsRepresentationOf(_state);
		}
		#endregion JS Methods
	}
}
