// Replacement of the application framework's ApplicationFramework.Licensing types: the licence states and
// activation results the program handles. The licence server itself is a stand-in that refuses every key.
using System;

namespace ApplicationFramework.Licensing
{
	public enum LicenseStatus
	{
		Unknown,
		Trial,
		Activated,
		Expired,
		Failed
	}

	public class LicenseStatusChangedEventArgs : EventArgs
	{
		public LicenseStatusChangedEventArgs (LicenseStatus status)
		{
			Status = status;
		}

		public LicenseStatus Status { get; private set; }
	}

	/// <summary>
	/// The licence server's answer. The program names some answers twice (the activation window and the
	/// activation manager each use their own names), so those names share a value.
	/// </summary>
	public enum ActivationResult
	{
		Unexpected,
		Activated,
		ActivationOk = Activated,
		ActivationCodeIsNotValid,
		InvalidCode = ActivationCodeIsNotValid,
		ResultIsNotValid,
		RegistrationFailed = ResultIsNotValid,
		ActivationsLimitReached,
		LimitReached = ActivationsLimitReached,
		NoInternetConnection,
		ConnectionFailed = NoInternetConnection,
		ActivationFailed
	}
}
