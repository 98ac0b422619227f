/*
 * Exposes authentication to page script as an object whose methods take callbacks instead of
 * returning values. Each script call goes to CallAsync together with its resolve and reject
 * handles. The task it starts runs through the ExecuteAsync extensions, which run the resolve
 * callback on success and turn any failure into an AuthenticationDialogException whose message
 * comes from the resource strings. Sign-up does not reach the manager: it validates the email,
 * stores a flag in user defaults and records a statistics event, and IsLoggedOn reads that same
 * flag back.
 */
namespace MacCleaner2.Jsvm
{
	using System;
	using System.Threading.Tasks;
	using System.Runtime.Serialization;
	using global::MacCleaner2.Jsvm.MacCleaner2.Resources;
	using MonoMac.Foundation;
	using Util;
	using Util.Configuration;
	using Util.MonoMac.WebKit;
	using Util.Net.Auth;
	using Util.Scripting.JavaScript;

	[Serializable]
	public class AuthenticationDialogException : Exception
	{
		public AuthenticationDialogException()
		{
		}

		public AuthenticationDialogException(string message) : base(message)
		{
		}

		public AuthenticationDialogException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected AuthenticationDialogException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	internal static class AuthenticationTaskExtensions
	{
		/// <summary>
		/// Maps each listed failure reason to its message; any other reason falls back to
		/// UnknownError.
		/// </summary>
		private static string GetAuthenticationFailedMessage(AuthenticationFailedReason reason)
		{
			switch (reason)
			{
				case AuthenticationFailedReason.InvalidUserNameOrPassword:
					return AuthenticationManagerResources.UserNotFound;
				case AuthenticationFailedReason.EmailAddressIsNotConfirmed:
					return AuthenticationManagerResources.EmailNotConfirmed;
				case AuthenticationFailedReason.EmailAddressIsAlreadyUsed:
					return AuthenticationManagerResources.EmailIsAlreadyUsed;
				case AuthenticationFailedReason.UserNameIsAlreadyUsed:
					return AuthenticationManagerResources.UserNameIsAlreadyUsed;
				case AuthenticationFailedReason.EnteredCombinationIsNotValid:
					return AuthenticationManagerResources.EnteredCombinationIsNotValid;
				case AuthenticationFailedReason.InvalidUserName:
					return AuthenticationManagerResources.InvalidUserName;
				case AuthenticationFailedReason.InvalidEmail:
					return AuthenticationManagerResources.InvalidEmail;
				default:
					return AuthenticationManagerResources.UnknownError;
			}
		}

		/// <summary>
		/// Awaits the task, passes its result to the action and wraps every failure as an
		/// AuthenticationDialogException. The action runs inside the try, so an exception it throws
		/// is also wrapped, with the unknown-error message. The exception thrown from the first
		/// catch is not caught by the second, because catch clauses of one try do not cover each
		/// other.
		/// </summary>
		public static async Task ExecuteAsync<TResult>(this Task<TResult> @this, Action<TResult> action)
		{
			try
			{
				var result = await @this;
				action(result);
			}
			catch (AuthenticationFailedException e)
			{
				var reason = e.FailureReason;
				var message = GetAuthenticationFailedMessage(reason);
				
				throw new AuthenticationDialogException(message, e);
			}
			catch (Exception e)
			{
				throw new AuthenticationDialogException(AuthenticationManagerResources.UnknownError, e);
			}
		}

		/// <summary>
		/// Same wrapping as the generic overload, for tasks that carry no result.
		/// </summary>
		public static async Task ExecuteAsync(this Task @this, Action action)
		{
			try
			{
				await @this;
				action();
			}
			catch (AuthenticationFailedException e)
			{
				var reason = e.FailureReason;
				var message = GetAuthenticationFailedMessage(reason);

				throw new AuthenticationDialogException(message, e);
			}
			catch (Exception e)
			{
				throw new AuthenticationDialogException(AuthenticationManagerResources.UnknownError, e);
			}
		}
	}

	[JsClass("JsAuthenticationManager")]
	internal sealed class MCJsAuthenticationManager : CNJsObject
	{
		private readonly MCJsApplication _app;
		private readonly McModel.AuthenticationManager _manager;
		/// <summary>
		/// Preference key shared by the sign-up write and the IsLoggedOn read, so both must use the
		/// same key.
		/// </summary>
		private static readonly string s_logOnKey = "_isLoggedOn";

		public MCJsAuthenticationManager(MCJsApplication app, McModel.AuthenticationManager manager)
		{
			Check.ArgumentNotNull(app, "app");
			Check.ArgumentNotNull(manager, "manager");

			_app = app;
			_manager = manager;
		}

		/// <summary>
		/// True only when the stored string is exactly "true"; a missing key or any other text,
		/// such as "True", gives false.
		/// </summary>
		public static bool IsLoggedOn{
			get {
				string isLoggedOn;
				if (!UserDefaultsPreferences.TryReadString (s_logOnKey, out isLoggedOn)) {
					return false;
				}
				return isLoggedOn == "true";
			}
		}

		#region Dummy Authentication Methods
		private static void CheckEmail(string email)
		{
			if (!email.IsEmailCorrect())
			{
				throw new AuthenticationDialogException(AuthenticationManagerResources.InvalidEmail);
			}
		}

		/// <summary>
		/// The email is checked first, so an invalid address throws before the flag is saved, the
		/// statistic is recorded or resolve runs.
		/// </summary>
		private async Task DummySignUpAsync(Action resolve, string email, string password)
		{
			CheckEmail(email);
			UserDefaultsPreferences.SaveKey(s_logOnKey, "true");
			_app.StatisticsHelper.OnSecondaryWindowButtonClicked("SignUp", "AuthorizationWindow", email);
			resolve();
		}
		#endregion

		[JsMethod("signUpAsync:a1:a2:a3:")]
		private void Js_SignUpAsync(
			[JsParameter("email", typeof(NSString))] NSObject nsEmail,
			[JsParameter("password", typeof(NSString))] NSObject nsPassword,
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject reject)
		{
			// The type arguments Action, string, string match the delegate's parameters resolve,
			// email, password, so the handles go in that order rather than in the script's order,
			// with reject last.
			CallAsync<Action, string, string>(DummySignUpAsync, nsResolve, nsEmail, nsPassword, reject);
		}

		[JsMethod("logOnAsync:a1:a2:a3:")]
		private void Js_LogOnAsync(
			[JsParameter("email", typeof(NSString))] NSObject nsEmail,
			[JsParameter("password", typeof(NSString))] NSObject nsPassword,
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			// resolve runs only after LogOnAsync finishes; a failure reaches CallAsync as an
			// AuthenticationDialogException carrying the mapped message.
			CallAsync<Action, string, string>((resolve, email, password) =>
			{
				return _manager.LogOnAsync(email, password).ExecuteAsync(resolve);
			}, nsResolve, nsEmail, nsPassword, nsReject);
		}

		[JsMethod("logOffAsync:a1:")]
		private void Js_LogOffAsync(
			[JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			CallAsync<Action>(resolve =>  _manager.LogOffAsync().ExecuteAsync(resolve), nsResolve, nsReject);
		}

		[JsMethod("getAccountEmailAsync:a1:")]
		private void Js_GetAccountEmailAsync(
			[JsParameter("onFulfilled(email)", typeof(Action<string>))] NSObject nsResolve,
			[JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject)
		{
			// The generic ExecuteAsync hands the email returned by the manager to the script's
			// onFulfilled callback.
			CallAsync<Action<string>>(resolve => _manager.GetAccountEmailAsync().ExecuteAsync(resolve), nsResolve, nsReject);
		}
	}
}
