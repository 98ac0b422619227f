/*
 * Default English texts and image paths for the system status panel, kept in one resource group.
 * Each public static field is tagged with its resource key. The three image paths are marked
 * IsLocalizable = false, and some texts contain brace placeholders such as {ProductName} and
 * {Company}, kept verbatim in these defaults.
 */
using System;
using Util.Resources;

namespace MacCleaner2.Resources
{
	[ResourceGroup("SystemStatusResources")]
	public static class SystemStatusResources
	{
		[Resource("cleaning")]
		public static String Cleaning = "Cleaning";

		[Resource("security")]
		public static String Security = "Security";

		[Resource("performance")]
		public static String Performance = "Performance";

		[Resource("macText")]
		public static String MacText = "Mac";

		/// <summary>
		/// Placeholder for section counts that are not yet known; used by the initial info and by
		/// the unknown-state update.
		/// </summary>
		[Resource("initialCount")]
		public static String InitialCount = "?";

		[Resource("unknown")]
		public static String Unknown = "Unknown";

		/// <summary>
		/// Excellent, Medium and Serious are chosen by the criticality thresholds when the update
		/// is filled.
		/// </summary>
		[Resource("excellent")]
		public static String Excellent = "Excellent";

		[Resource("medium")]
		public static String MediumStatus = "Medium";

		[Resource("serious")]
		public static String SeriousStatus = "Serious";

		/// <summary>
		/// The singular form is used only when the total count is exactly 1; every other count,
		/// including 0, takes the plural.
		/// </summary>
		[Resource("itemSingle")]
		public static String ItemSingle = "item";

		[Resource("itemsPlural")]
		public static String ItemsPlural = "items";

		/// <summary>
		/// Button text at the find-and-fix start stage, where perform starts a scan.
		/// </summary>
		[Resource("startScan")]
		public static String StartScan = "Start Scan";

		[Resource("rescan")]
		public static String Rescan = "Rescan";

		[Resource("stopScan")]
		public static String StopScan = "Stop Scan";

		/// <summary>
		/// Button text while at the scan stage, where perform switches to find-and-fix.
		/// </summary>
		[Resource("startFindFix")]
		public static String StartFindFix = "Start Find & Fix";

		/// <summary>
		/// Button text at the chat stage, shown together with ShareResults.
		/// </summary>
		[Resource("continueToLiveReview")]
		public static String ContinueToLiveReview = "Continue to Live Review";

		/// <summary>
		/// Default button text of a fresh update object, kept until a known stage replaces it.
		/// </summary>
		[Resource("fixItemsSafely")]
		public static String FixItemsSafely = "Fix Items Safely";

		[Resource("instantActivation")]
		public static String InstantActivation = "Instant Activation";

		/// <summary>
		/// The {ProductName} placeholder is part of the default text as written.
		/// </summary>
		[Resource("activateProduct")]
		public static String ActivateProduct = "Activate {ProductName}";

		[Resource("logInWithYourAccount")]
		public static String LogInWithYourAccount = "Log in with your {Company} account to access all features of {ProductName}";

		[Resource("logIn")]
		public static String LogIn = "Log In";

		[Resource("or")]
		public static String Or = "or";

		[Resource("createFreeAccount")]
		public static String CreateFreeAccount = "Create a FREE account";

		[Resource("activateYourLicense")]
		public static String ActivateYourLicense = "Activate your license";

		[Resource("yourLicenseIsActivated")]
		public static String YourLicenseIsActivated = "Your license is activated";

		[Resource("yourMacIsOffline")]
		public static String YourMacIsOffline = "Your Mac Is Offline";

		[Resource("manageAccount")]
		public static String ManageAccount = "Manage Account";

		[Resource("changePassword")]
		public static String ChangePassword = "Change Password";

		[Resource("logOut")]
		public static String LogOut = "Log Out";

		/// <summary>
		/// Relative image paths; being non-localizable, they are kept the same in every language.
		/// </summary>
		[Resource("notActivatedImage", IsLocalizable = false)]
		public static String NotActivatedImage = "images/not-activated-account.png";

		[Resource("activatedImage", IsLocalizable = false)]
		public static String ActivatedImage = "images/activated-account.png";

		[Resource("macIsOfflineImage", IsLocalizable = false)]
		public static String MacIsOfflineImage = "images/offline-account.png";

		[Resource("systemStatus")]
		public static String SystemStatus = "SYSTEM STATUS";

		[Resource("yourSystemStatusIs")]
		public static String YourSystemStatusIs = "Your system status is";

		[Resource("findFix")]
		public static String FindFix = "Find & Fix";

		/// <summary>
		/// Used both as the initial description and for an unknown status at the start stage and at
		/// the scan stage.
		/// </summary>
		[Resource("startToAnalyze")]
		public static String StartToAnalyze = "To analyze your Mac and identify any items start";

		[Resource("shareResults")]
		public static String ShareResults = "Please share the scan results with your tech expert in";

		[Resource("viewReport")]
		public static String ViewReport = "View Expert Report and fix all found items in";

		/// <summary>
		/// Shown at the start stage only when the status is known.
		/// </summary>
		[Resource("useToKeepInGoodCondition")]
		public static String UseToKeepInGoodCondition = "To keep your Mac in a good condition every 3 months use";
	}
}
