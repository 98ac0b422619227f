/*
 * Holds the English default texts and image paths for the scan start page, grouped under
 * FindFixStartResources with one Resource key per field. The static strings feed the plain
 * properties of FindFixStartInitialInfo. The dynamic strings feed the three two-part tooltips and
 * the certification tooltip built inside that class. The fields are public static and assignable,
 * so an initial-info object takes whatever values they hold when it is constructed.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
	/// <summary>
	/// Internal localized strings for "FindFixStart.js"
	/// </summary>
	[ResourceGroup("FindFixStartResources")]
	public static class FindFixStartResources
	{
		#region Static strings

		[Resource("click")]
		public static string Click = "Click";

		[Resource("startScan")]
		public static string StartScan = "Start Scan";

		[Resource("expertsWillHelp")]
		public static string ExpertsWillHelp = "and our experts will help you to:";

		[Resource("secureYourMac")]
		public static string SecureYourMac = "Secure your Mac";

		[Resource("removeJunkFiles")]
		public static string RemoveJunkFiles = "Remove junk files";

		[Resource("keepAppsUpToDate")]
		public static string KeepAppsUpToDate = "Keep Apps Up-to-Date";

		[Resource("allScansAnalyzedBy")]
		public static string AllScansAnalyzedBy = "All scans are individually analyzed by Apple Certified Professionals.";

		/// <summary>
		/// These five entries are image paths, marked IsLocalizable = false, and are passed to the
		/// view unchanged.
		/// </summary>
		[Resource("macImage", IsLocalizable = false)]
		public static string MacImage = "images/imac.png";

		[Resource("secureImage", IsLocalizable = false)]
		public static string SecureImage = "images/protect.png";

		[Resource("removeImage", IsLocalizable = false)]
		public static string RemoveImage = "images/recycl.png";

		[Resource("upToDateImage", IsLocalizable = false)]
		public static string UpToDateImage = "images/mih.png";

		[Resource("peopleImage", IsLocalizable = false)]
		public static string PeopleImage = "images/dude.png";

		#endregion

		#region Dynamic strings

		/// <summary>
		/// Secure and YourMac form the two-part title of SecureTooltip; the two strings that follow
		/// are its paragraphs, in the same order.
		/// </summary>
		[Resource("secure")]
		public static string Secure = "Secure"; // Seperated from entire string to perform correct translate.

		[Resource("yourMac")]
		public static string YourMac = "your Mac"; // Seperated from entire string to perform correct translate.

		/// <summary>
		/// The {ProductName} token, also found in ProductEasilyRemoves and CustomerSupport, is kept
		/// literally here; this class does nothing to fill it.
		/// </summary>
		[Resource("willProtectOnlineOffline")]
		public static string WillProtectOnlineOffline =
			"{ProductName}'s Internet Security and Anti-Theft features will protect you both online and offline.";

		[Resource("willProtect")]
		public static string WillProtect =
			"Internet Security will protect your Mac from malware and other Internet threats. Anti-Theft will help you locate your Mac in case you lose it or it gets stolen.";

		/// <summary>
		/// Remove and JunkFiles are the title parts of RemoveTooltip, followed by its two
		/// paragraphs.
		/// </summary>
		[Resource("remove")]
		public static string Remove = "Remove"; // Seperated from entire string to perform correct translate.

		[Resource("junkFiles")]
		public static string JunkFiles = "junk files"; // Seperated from entire string to perform correct translate.

		[Resource("junkFilesAreUnneeded")]
		public static string JunkFilesAreUnneeded =
			"Junk files are unneeded files that may take up space on your hard drive and reduce system performance.";

		[Resource("productEasilyRemoves")]
		public static string ProductEasilyRemoves = "{ProductName} easily removes junk files from your Mac.";

		/// <summary>
		/// KeepApps and UpToDate head KeepAppsTooltip, followed by SoftwareDevelopersRelease and
		/// WeRecommend as its first and second paragraphs.
		/// </summary>
		[Resource("keepApps")]
		public static string KeepApps = "Keep Apps"; // Seperated from entire string to perform correct translate.

		[Resource("upToDate")]
		public static string UpToDate = "Up-to-Date"; // Seperated from entire string to perform correct translate.

		[Resource("softwareDevelopersRelease")]
		public static string SoftwareDevelopersRelease =
			"Software developers release new software updates in case of bugs, ineffective consumption of resources or a need for program modification. That's why it is so important to keep apps up to date.";

		[Resource("weRecommend")]
		public static string WeRecommend = "We recommend updating applications to the latest versions.";

		/// <summary>
		/// The remaining five strings are read by the FindFixStartDudesTooltip constructor rather
		/// than passed in.
		/// </summary>
		[Resource("appleCertified")]
		public static string AppleCertified = "APPLE CERTIFIED";

		[Resource("supportProfessional")]
		public static string SupportProfessional = "Support Professional";

		[Resource("customerSupport")]
		public static string CustomerSupport = "{ProductName} Customer Support";

		[Resource("appleCertifiedProfessionals")]
		public static string AppleCertifiedProfessionals = "Apple Certified Professionals";

		[Resource("appleCertifications")]
		public static string AppleCertifications =
			"Apple certifications are designed for IT professionals who support Mac OS X, such as help desk staff, system administrators, and service technicians.";

		#endregion
	}
}
