/*
 * Holds the messages shown for authentication errors, each a static string tagged with a resource
 * key and carrying an English default. The authentication manager picks one of these by failure
 * reason, uses InvalidEmail for its own email check and falls back to UnknownError.
 */
namespace MacCleaner2.Jsvm.MacCleaner2.Resources
{
	using Util;
	using Util.Configuration;
	using Util.Resources;

	[ResourceGroup("AuthenticationManagerResources")]
	internal static class AuthenticationManagerResources
	{
		[Resource("enteredCombinationIsNotValid")]
		public static string EnteredCombinationIsNotValid = "Email/password is incorrect";
		
		[Resource("emailNotConfirmed")]
		public static string EmailNotConfirmed = "Email has not been verified. Please check your mailbox and verify your email address";

		[Resource("userNotFound")]
		public static string UserNotFound = "No user is registered with the email address specified";

		[Resource("emailIsAlreadyUsed")]
		public static string EmailIsAlreadyUsed = "Email is already used";

		[Resource("userNameIsAlreadyUsed")]
		public static string UserNameIsAlreadyUsed = "User name is already used";

		[Resource("invalidEmail")]
		public static string InvalidEmail = "Invalid email";

		[Resource("invalidUserName")]
		public static string InvalidUserName = "Invalid user name";

		[Resource("noInternetConnection")]
		public static string NoInternetConnection = "No Internet connection. Make sure your connection is active and try again.";

		/// <summary>
		/// Used for any failure reason without its own message and for every exception that is not
		/// an AuthenticationFailedException.
		/// </summary>
		[Resource("unknownError")]
		public static string UnknownError = "Error occurred while executing operation";
	}
}
