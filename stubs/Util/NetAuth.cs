// Working replacement of the utility library's Util.Net.Auth: the secure storage base and the sign-in errors.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Util.Net.Auth
{
	/// <summary>Per-user secret storage; subclasses keep the data.</summary>
	public abstract class SecureStorage
	{
		public Task SetAsync (string userId, string key, string data, CancellationToken token = default (CancellationToken))
		{
			return SetAsyncImpl (userId, key, data, token);
		}

		public Task RemoveAsync (string userId, string key, CancellationToken token = default (CancellationToken))
		{
			return RemoveAsyncImpl (userId, key, token);
		}

		public Task<string> GetAsync (string userId, string key, CancellationToken token = default (CancellationToken))
		{
			return GetAsyncImpl (userId, key, token);
		}

		public Task<bool> ContainsAsync (string userId, string key, CancellationToken token = default (CancellationToken))
		{
			return ContainsAsyncImpl (userId, key, token);
		}

		protected abstract Task SetAsyncImpl (string userId, string key, string data, CancellationToken token);
		protected abstract Task RemoveAsyncImpl (string userId, string key, CancellationToken token);
		protected abstract Task<string> GetAsyncImpl (string userId, string key, CancellationToken token);
		protected abstract Task<bool> ContainsAsyncImpl (string userId, string key, CancellationToken token);
	}

	/// <summary>
	/// Why the sign-in service refused. The program names some reasons twice (the registration window and
	/// the page's authentication API each use their own names), so those names share a value.
	/// </summary>
	public enum AuthenticationFailedReason
	{
		Unknown,
		InvalidUserNameOrPassword,
		EmailNotConfirmed,
		EmailAddressIsNotConfirmed = EmailNotConfirmed,
		EmailIsAlreadyUsed,
		EmailAddressIsAlreadyUsed = EmailIsAlreadyUsed,
		EmailExists,
		UserNameIsAlreadyUsed,
		InvalidPassword,
		EnteredCombinationIsNotValid = InvalidPassword,
		InvalidUserName,
		InvalidEmail,
		EmailNotFound,
	}

	public class AuthenticationFailedException : Exception
	{
		public AuthenticationFailedException (AuthenticationFailedReason reason, string message = null)
			: base (message ?? reason.ToString ())
		{
			FailureReason = reason;
		}

		public AuthenticationFailedReason FailureReason { get; private set; }
	}

	public class AuthenticationFailedEventArgs : EventArgs
	{
		public AuthenticationFailedEventArgs (AuthenticationFailedReason reason)
		{
			FailureReason = reason;
		}

		public AuthenticationFailedReason FailureReason { get; private set; }
	}

	public class LogOnStateEventArgs : EventArgs
	{
		public LogOnStateEventArgs (bool isLoggedOn)
		{
			IsLoggedOn = isLoggedOn;
		}

		public bool IsLoggedOn { get; private set; }
	}
}
