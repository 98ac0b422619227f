/*
 * Holds the English default texts and image paths for the anti-theft intro page, each as a public
 * static field tagged with a Resource key under the AntiTheftIntroResources group.
 * AntiTheftIntroInitialInfo reads these fields when it is built, and MCJsAntiTheftIntroViewModel
 * picks MainPage or AntiTheft for its button, so each use takes whatever the field holds at that
 * moment. The fields are static and not readonly, so any assignment to them changes what objects
 * built later carry.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
	/// <summary>
	/// Internal localized strings for "AntiTheftIntro.js"
	/// </summary>
	[ResourceGroup("AntiTheftIntroResources")]
	static class AntiTheftIntroResources
	{
		#region Static strings

		[Resource("antiTheftHeader")]
		public static string AntiTheftHeader = "Anti-Theft";

		[Resource("antiTheftSubheader")]
		public static string AntiTheftSubheader = "Find your Mac if it gets stolen.";

		[Resource("mainPage")]
		public static string MainPage = "Continue To Main Page";

		[Resource("antiTheft")]
		public static string AntiTheft = "Start Using Anti-Theft";

		[Resource("stolen")]
		public static string Stolen = "If your Mac gets stolen...";

		/// <summary>
		/// The {ProductName} token is stored literally; nothing in this class replaces it.
		/// </summary>
		[Resource("snapshot")]
		public static string Snapshot = "{ProductName} will identify its location and take a snapshot";

		[Resource("police")]
		public static string Police = "So the police can find it, and you will get your Mac back";

		[Resource("activate")]
		public static string Activate = "Activate Anti-Theft";

		[Resource("status")]
		public static string Status = "View Anti-Theft Status";

		/// <summary>
		/// Report is the benefits tab title, shown above the two items that follow: Location with
		/// Position, and ThiefSnapshot with Photo.
		/// </summary>
		[Resource("report")]
		public static string Report = "If your Mac ever gets stolen, every 5 minutes you will receive:";

		[Resource("location")]
		public static string Location = "Location Report";

		[Resource("position")]
		public static string Position = "Current geographical position of your Mac based on Wi-Fi and network details.";

		[Resource("thiefSnapshot")]
		public static string ThiefSnapshot = "Thief Snapshot";

		[Resource("photo")]
		public static string Photo = "iSight photo of the thief that was taken when generating a report.";

		[Resource("call")]
		public static string Call = "Instant Call from Support";

		[Resource("text")]
		public static string Text = "You can also";

		[Resource("textLink")]
		public static string TextLink = "read the manual and see screenshots";

		[Resource("error")]
		public static string Error = "You need Flash player 8+ and JavaScript enabled to view this video.";

		/// <summary>
		/// Description is the text of the extra feature card on the benefits tab, shown under Call.
		/// </summary>
		[Resource("description")]
		public static string Description =
			"{ProductName} customer support operator will call you directly after your lost Mac connects to the Internet. This will significantly speed up the rescue process.";

		/// <summary>
		/// From here on, values are relative image paths marked IsLocalizable = false, unlike the
		/// texts above.
		/// </summary>
		[Resource("antiTheftImage", IsLocalizable = false)]
		public static string AntiTheftImage = "images/anti-theft-plugin-icon.png";

		[Resource("locationReportImage", IsLocalizable = false)]
		public static string LocationReportImage = "images/location-report.png";

		[Resource("thiefSnapshotImage", IsLocalizable = false)]
		public static string ThiefSnapshotImage = "images/thief-snapshot.png";

		[Resource("supportImage", IsLocalizable = false)]
		public static string SupportImage = "images/anti-theft-support.png";

		[Resource("tutorialImage", IsLocalizable = false)]
		public static string TutorialImage = "images/anti-theft-tutorial.jpg";

		[Resource("antiTheftIntroImage", IsLocalizable = false)]
		public static string AntiTheftIntroImage = "images/anti-theft-intro.png";

		#endregion
	}
}
