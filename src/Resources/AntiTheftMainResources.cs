/*
 * Holds the default English texts and image paths for the Anti-Theft pages and their activation
 * alert. They are public static fields, each tagged with a resource key under the
 * AntiTheftMainResources group. Being mutable static fields, they can be reassigned at run time,
 * and AntiTheftMainInitialInfo reads whatever they hold each time an instance is built. Fields
 * marked IsLocalizable = false hold image paths; the others hold display text.
 */
using Util;
using Util.Resources;

namespace MacCleaner2.Resources
{
	[ResourceGroup ("AntiTheftMainResources")]
	public static class AntiTheftMainResources
	{
		#region Initial info
		/// <summary>
		/// Each resource key is the camel-case form of its field name and matches the DataMember
		/// name used in AntiTheftMainInitialInfo, so a renamed key should be renamed in both
		/// places.
		/// </summary>
		[Resource ("antiTheft")]
		public static string AntiTheft = "Anti-Theft";

		[Resource ("isNotActivated")]
		public static string IsNotActivated = "Your Anti-Theft service is not activated.";

		[Resource ("isActivated")]
		public static string IsActivated = "Your Anti-Theft service is activated.";

		[Resource ("activate")]
		public static string Activate = "Activate";

		/// <summary>
		/// Marked not localizable because the value is a file path, not display text, and stays the
		/// same in every language.
		/// </summary>
		[Resource ("activatedImage", IsLocalizable = false)]
		public static string ActivatedImage = "images/anti-theft-plugin-icon.png";

		[Resource ("notActivatedImage", IsLocalizable = false)]
		public static string NotActivatedImage = "images/anti-theft-plugin-icon-inactive.png";
		#endregion
		
		#region "What is Anti-Theft?"
		[Resource ("whatIsAntiTheft")]
		public static string WhatIsAntiTheft = "What is Anti-Theft?";
		
		[Resource ("antiTheftIsService")]
		public static string AntiTheftIsService = "Anti-Theft is a service that will help you find your Mac if it gets stolen.";
		
		/// <summary>
		/// Braced tokens such as {ProductName} are kept as written in the value; nothing in this
		/// class fills them in.
		/// </summary>
		[Resource ("whenYourLostMac")]
		public static string WhenYourLostMac = "When your lost Mac goes online, {ProductName} will start generating reports every 5 minutes. You will be informed about it by email and get a phone call from our customer support representative.";
		
		[Resource ("byDefault")]
		public static string ByDefault = "By default, Anti-Theft is NOT activated.";

		[Resource ("reportExampleImage", IsLocalizable = false)]
		public static string ReportExampleImage = "images/anti-theft-map.png";
		#endregion
		
		#region "What to do if your Mac is stolen?"
		[Resource ("whatToDoIfMacIsStolen")]
		public static string WhatToDoIfMacIsStolen = "What to do if your Mac is stolen?";
		
		[Resource ("tellUs")]
		public static string TellUs = "Tell us that your Mac was stolen:";
		
		[Resource ("logInWithAccount")]
		public static string LogInWithAccount = "Log in with your {Company} account from any computer. Go to the Anti-Theft tab, and then click Report Stolen Computer.";
		
		[Resource ("receiveReport")]
		public static string ReceiveReport = "Receive your Mac's location report and thief snapshot.";
		
		[Resource ("whenMacGoesOnline")]
		public static string WhenMacGoesOnline = "When your Mac goes online, will generate it's location report and send it to you together with the thief snapshot.";
		
		[Resource ("reportToPolice")]
		public static string ReportToPolice = "Report this data to the police.";
		
		[Resource ("thisDataHelpPolice")]
		public static string ThisDataHelpPolice = "This data will help the police find your Mac.";
		
		[Resource ("notificationImage", IsLocalizable = false)]
		public static string NotificationImage = "images/anti-theft-popup.png";

		[Resource ("reportImage", IsLocalizable = false)]
		public static string ReportImage = "images/anti-theft-report.png";

		[Resource ("policeBadgeImage", IsLocalizable = false)]
		public static string PoliceBadgeImage = "images/anti-theft-police.png";
		#endregion
		
		#region "Your Mac Is Offline"
		/// <summary>
		/// This title has the same wording as YourMacIsOffline in NoInternetWindowResources but is
		/// a separate field, so editing one leaves the other unchanged.
		/// </summary>
		[Resource ("yourMacIsOffline")]
		public static string YourMacIsOffline = "Your Mac Is Offline";
		
		[Resource ("needsActiveInternetConnection")]
		public static string NeedsActiveInternetConnection = "Anti-Theft needs active Internet connection to work properly. Please go online and then use Anti-Theft.";

		/// <summary>
		/// The key noInternetConnectionImage is not derived from the field name
		/// FailedInternetConnectionImage. The matching DataMember in AntiTheftMainInitialInfo uses
		/// this same key.
		/// </summary>
		[Resource ("noInternetConnectionImage", IsLocalizable = false)]
		public static string FailedInternetConnectionImage = "images/no-internet-connection.png";
		#endregion
		
		#region "How Anti-Theft Works?"
		[Resource ("howAntiTheftWorks")]
		public static string HowAntiTheftWorks = "How Anti-Theft Works?";
		
		[Resource ("ifMacEverGetsStolen")]
		public static string IfMacEverGetsStolen = "If your Mac ever gets stolen, Anti-Theft will track its location and even make an iSight snapshot of the thief.";
		
		[Resource ("trackLocation")]
		public static string TrackLocation = "Track location of your Mac";
		
		[Resource ("currentGeographicalPosition")]
		public static string CurrentGeographicalPosition = "Current geographical position of your Mac based on Wi-Fi and network details.";
		
		[Resource ("cameraMustBeAttached")]
		public static string CameraMustBeAttached = "A camera must be attached or built in";
		
		[Resource ("photoOfTheThief")]
		public static string PhotoOfTheThief = "iSight photo of the thief that was taken when the report was generated.";
		
		[Resource ("makeThiefSnapshot")]
		public static string MakeThiefSnapshot = "Make a Thief Snapshot";
		
		[Resource ("trackingMacLocationImage", IsLocalizable = false)]
		public static string TrackingMacLocationImage = "images/anti-theft-tracking.png";

		[Resource ("thiefImage", IsLocalizable = false)]
		public static string ThiefImage = "images/anti-theft-thief.png";

		[Resource ("cameraImage", IsLocalizable = false)]
		public static string CameraImage = "images/anti-theft-camera.png";
		
		[Resource ("requirements")]
		public static string Requirements = "Requirements:";
		
		[Resource ("internetConnection")]
		public static string InternetConnection = "Internet Connection";
		
		/// <summary>
		/// This entry and the EULA and privacy policy entries below carry a {Company} token inside
		/// the text.
		/// </summary>
		[Resource ("account")]
		public static string Account = "{Company} Account";
		
		[Resource ("justInTimeNotice")]
		public static string JustInTimeNotice = "Just In Time Notice:";
		
		[Resource ("companyEula")]
		public static string CompanyEula = "{Company} EULA";
		
		[Resource ("companyPrivacyPolicy")]
		public static string CompanyPrivacyPolicy = "{Company} Privacy Policy";
		
		[Resource ("inCaseOfActivated")]
		public static string InCaseOfActivated = "In Case of Activated Anti-Theft Service";
		
		[Resource ("weWillCollect")]
		public static string WeWillCollect = "We will automatically collect the computer's IP address and its geographical position every hour. If the computer gets STOLEN, we will collect IP address, track location, trace route and make snapshots by using the built-in iSight camera or any external camera every five minutes.";

		[Resource ("internetImage", IsLocalizable = false)]
		public static string InternetImage = "images/internet-connection.png";
		#endregion
		
		#region Alerts messages
		/// <summary>
		/// These three entries form a separate group for the activation-failure alert: a title, a
		/// message and a non-localizable image path.
		/// </summary>
		[Resource ("errorWindowTitle")]
		public static string ErrorWindowTitle = "Anti-Theft activation failed.";
		
		[Resource ("errorWindowMessage")]
		public static string ErrorWindowMessage = "Anti-Theft activation failed. Please try again.";

		[Resource ("errorWindowImage", IsLocalizable = false)]
		public static string ErrorWindowImage = "images/anti-theft-activation-error.png";
		#endregion
	}
}
