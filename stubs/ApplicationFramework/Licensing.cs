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

	public enum ActivationResult
	{
		Unexpected,
		ActivationOk,
		Activated,
		InvalidCode,
		ActivationCodeIsNotValid,
		ResultIsNotValid,
		RegistrationFailed,
		LimitReached,
		ActivationsLimitReached,
		ConnectionFailed,
		NoInternetConnection,
		ActivationFailed
	}
}
