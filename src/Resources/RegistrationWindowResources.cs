/*
 * Default English texts for the registration window, each tagged with a resource key. The fields
 * from CreateYou through Send are copied into RegistrationWindowInitialInfo for the page. The
 * fields from WrongEmailAddress onward are messages that MCJsRegistrationWindow sends through its
 * onError or onPasswordRestoreMailSent events. Every field is a writable static, so consumers see
 * the value it holds when they read it.
 */
namespace MacCleaner2.Resources
{
	[Util.Resources.ResourceGroup("RegistrationWindowResources")]
	public static class RegistrationWindowResources
	{
		[Util.Resources.Resource("createYou")]
		public static string CreateYou = "Create You";

		/// <summary>
		/// Contains the literal token {ProductName}; nothing in these classes replaces it.
		/// </summary>
		[Util.Resources.Resource("freeProductNameAccount")]
		public static string FreeProductNameAccount = "FREE {ProductName} Account";

		[Util.Resources.Resource("toContinueFix")]
		public static string ToContinueFix = "to Continue Fix";

		[Util.Resources.Resource("signUpForFree")]
		public static string SignUpForFree = "Sign Up for FREE";

		[Util.Resources.Resource("toAccessAllFeatures")]
		public static string ToAccessAllFeatures = "to Access All {ProductName} Features";

		[Util.Resources.Resource("toActivateAntiTheft")]
		public static string ToActivateAntiTheft = "to Activate Anti-Theft.";

		[Util.Resources.Resource("toUseGeekOnDemand")]
		public static string ToUseGeekOnDemand = "to Use Geek on Demand.";

		[Util.Resources.Resource("enterYouEmail")]
		public static string EnterYouEmail = "Enter your email";

		[Util.Resources.Resource("receiveTutorials")]
		public static string ReceiveTutorials = "Receive tutorials, tips, and special offers";

		[Util.Resources.Resource("continueFixingItems")]
		public static string ContinueFixingItems = "CONTINUE FIXING ITEMS";

		[Util.Resources.Resource("freeSignUp")]
		public static string FreeSignUp = "FREE SIGN UP";

		[Util.Resources.Resource("logInWithFacebook")]
		public static string LogInWithFacebook = "Log In with Facebook";

		[Util.Resources.Resource("alreadyHaveAccount")]
		public static string AlreadyHaveAccount = "Already have {ProductName} account?";

		/// <summary>
		/// Non-localizable relative path to an image, copied as is into the page data.
		/// </summary>
		[Util.Resources.Resource("certificatesImage", IsLocalizable = false)]
		public static string CertificatesImage = "images/signup-partners.jpg";

		[Util.Resources.Resource("byClickingYouAccept")]
		public static string ByClickingYouAccept = "By clicking Continue Fixing items you accept";

		[Util.Resources.Resource("termsOfUse")]
		public static string TermsOfUse = "Terms of Use";

		[Util.Resources.Resource("and")]
		public static string And = "and";

		[Util.Resources.Resource("privacyPolicy")]
		public static string PrivacyPolicy = "Privacy Policy.";

		[Util.Resources.Resource("logIn")]
		public static string LogIn = "Log In";

		[Util.Resources.Resource("enterYourPassword")]
		public static string EnterYourPassword = "Enter your password";

		[Util.Resources.Resource("forgotPassword")]
		public static string ForgotPassword = "Forgot Password?";

		[Util.Resources.Resource("doNotHaveAnAccount")]
		public static string DoNotHaveAnAccount = "Don't have an account yet?";

		[Util.Resources.Resource("forgotYourPassword")]
		public static string ForgotYourPassword = "Forgot your password?";

		[Util.Resources.Resource("back")]
		public static string Back = "Back";

		[Util.Resources.Resource("send")]
		public static string Send = "Send";

		/// <summary>
		/// Raised when an email fails IsEmailCorrect in sign-up, log-in or password reset.
		/// </summary>
		[Util.Resources.Resource("wrongEmailAddress")]
		public static string WrongEmailAddress = "Wrong email address.";

		/// <summary>
		/// Raised for an undefined or blank email in sign-up and password reset; log-in uses
		/// EnterUsernameAndPassword instead.
		/// </summary>
		[Util.Resources.Resource("emailIsRequired")]
		public static string EmailIsRequired = "Email is required.";

		/// <summary>
		/// Used for both the EmailExists and the EmailIsAlreadyUsed failure reasons.
		/// </summary>
		[Util.Resources.Resource("emailIsAlreadyUsed")]
		public static string EmailIsAlreadyUsed = "This email address is already used.";

		[Util.Resources.Resource("enterUsernameAndPassword")]
		public static string EnterUsernameAndPassword = "Enter both username and password.";

		/// <summary>
		/// Used for the InvalidPassword reason and for every LogOnFailed event.
		/// </summary>
		[Util.Resources.Resource("enteredCombinationIsNotValid")]
		public static string EnteredCombinationIsNotValid = "Entered combination of username and password is not valid.";

		[Util.Resources.Resource("emailNotFound")]
		public static string EmailNotFound = "Email not found.";

		/// <summary>
		/// A success text, sent through onPasswordRestoreMailSent rather than onError.
		/// </summary>
		[Util.Resources.Resource("checkYourInbox")]
		public static string CheckYourInbox = "Check your Inbox and follow the instructions in the message. Please note that the message might get into Spam folder.";

		[Util.Resources.Resource("emailNotConfirmed")]
		public static string EmailNotConfirmed = "Email not confirmed.";

		/// <summary>
		/// Fallback for any failure reason that RaiseOnError has no case for.
		/// </summary>
		[Util.Resources.Resource("unknownError")]
		public static string UnknownError = "Unknown error";		
	}
}
