/*
 * Holds the default English texts and relative image paths for the Find & Fix result screen. Each
 * value is a public static string field tagged with its resource key and grouped under
 * FindFixResultResources. The fields are not readonly, so they can be reassigned at runtime. The
 * texts cover the header, three category tabs (cleaning, security, performance) with their
 * explanations, a three-level criticality scale, activation prompts and expert tips. The image
 * paths that close the class are marked non-localizable.
 */
namespace MacCleaner2.Resources
{
	[Util.Resources.ResourceGroupAttribute("FindFixResultResources")]
	public static class FindFixResultResources
	{
		/// <summary>
		/// Keys mostly repeat the field name in lower camel case, but not always. Remaining, Left,
		/// Found and Fixed keep a capital, ApplSupport uses applSupport, and image fields drop the
		/// Path suffix. So lookups go by the key in each attribute, never by the field name.
		/// </summary>
		[Util.Resources.ResourceAttribute("header")]
		public static string Header = "Find & Fix";
		[Util.Resources.ResourceAttribute("subheader")]
		public static string Subheader = "Find and Fix items that may affect your Mac's System Status";
		[Util.Resources.ResourceAttribute("tooltipText")]
		public static string TooltipText = "Click any category to view details";
		[Util.Resources.ResourceAttribute("cleaningTitle")]
		public static string CleaningTitle = "Cleaning";
		[Util.Resources.ResourceAttribute("securityTitle")]
		public static string SecurityTitle = "Security";
		[Util.Resources.ResourceAttribute("performanceTitle")]
		public static string PerformanceTitle = "Performance";
		/// <summary>
		/// Low, medium and high criticality are labelled Good, Medium and Critical. The excellent,
		/// medium and serious image entries near the end form a three-level picture set of their
		/// own.
		/// </summary>
		[Util.Resources.ResourceAttribute("lowCriticalityMeasurementTitle")]
		public static string LowCriticalityMeasurementTitle = "Good";
		[Util.Resources.ResourceAttribute("mediumCriticalityMeasurementTitle")]
		public static string MediumCriticalityMeasurementTitle = "Medium";
		[Util.Resources.ResourceAttribute("highCriticalityMeasurementTitle")]
		public static string HighCriticalityMeasurementTitle = "Critical";
		[Util.Resources.ResourceAttribute("supportLabel")]
		public static string SupportLabel = "Your Expert";
		[Util.Resources.ResourceAttribute("systemStatusTitle")]
		public static string SystemStatusTitle = "System Status";
		/// <summary>
		/// These four are bare single words with no spaces around them. Any text that combines them
		/// with numbers or other words has to supply its own spacing.
		/// </summary>
		[Util.Resources.ResourceAttribute("Remaining")]
		public static string Remaining = "remaining";
		[Util.Resources.ResourceAttribute("Left")]
		public static string Left = "left";
		[Util.Resources.ResourceAttribute("Found")]
		public static string Found = "found";
		[Util.Resources.ResourceAttribute("Fixed")]
		public static string Fixed = "fixed";
		/// <summary>
		/// Like the fragments above, this is a phrase without surrounding spaces, meant to be
		/// combined with other text.
		/// </summary>
		[Util.Resources.ResourceAttribute("forFree")]
		public static string ForFree = "for FREE";
		[Util.Resources.ResourceAttribute("hideDetailsButtonTitle")]
		public static string HideDetailsButtonTitle = "Hide Details";
		[Util.Resources.ResourceAttribute("viewDetailsButtonTitle")]
		public static string ViewDetailsButtonTitle = "View Details";
		[Util.Resources.ResourceAttribute("fixItemsSafelyButtonTitle")]
		public static string FixItemsSafelyButtonTitle = "Fix Issues Safely";
		[Util.Resources.ResourceAttribute("continueFix")]
		public static string ContinueFix = "Continue Fix";
		/// <summary>
		/// Three count forms. The zero and one values are complete phrases, No issues and One
		/// issue. The plural value is only the noun, so a number has to be written in front of it.
		/// </summary>
		[Util.Resources.ResourceAttribute("tabItemsText")]
		public static string TabItemsText = "issues";
		[Util.Resources.ResourceAttribute("tabNoItemsText")]
		public static string TabNoItemsText = "No issues";
		[Util.Resources.ResourceAttribute("tabOneItemText")]
		public static string TabOneItemText = "One issue";
		/// <summary>
		/// The size text starts with of and has no number, so a formatted size has to precede it.
		/// </summary>
		[Util.Resources.ResourceAttribute("cleaningTabItemsSizeText")]
		public static string CleaningTabItemsSizeText = "of junk files";
		[Util.Resources.ResourceAttribute("cleaningTabDisplayImageFrontText")]
		public static string CleaningTabDisplayImageFrontText = "on your Mac";
		/// <summary>
		/// Contains a {ProductName} token. A format item must begin with a number, so passing this
		/// value to string.Format as the format string would throw a FormatException; the token has
		/// to be replaced by plain text substitution.
		/// </summary>
		[Util.Resources.ResourceAttribute("cleaningTabHeader")]
		public static string CleaningTabHeader = "Junk files are unneeded files that may take space on hard drive and reduce system performance. {ProductName} easily removes junk files from your Mac.";
		/// <summary>
		/// Ends with a colon; the three item strings that follow supply its continuation.
		/// </summary>
		[Util.Resources.ResourceAttribute("cleaningTabAdvice")]
		public static string CleaningTabAdvice = "Free up disk for other files:";
		[Util.Resources.ResourceAttribute("cleaningTabAdviceItemOne")]
		public static string CleaningTabAdviceItemOne = "thousands of documents";
		[Util.Resources.ResourceAttribute("cleaningTabAdviceItemTwo")]
		public static string CleaningTabAdviceItemTwo = "hundreds of photos";
		[Util.Resources.ResourceAttribute("cleaningTabAdviceItemThree")]
		public static string CleaningTabAdviceItemThree = "movies and more";
		[Util.Resources.ResourceAttribute("securityTabHeader")]
		public static string SecurityTabHeader = "Security items define your Mac's total level of protection against malware, Internet threats and physical theft. Inactive securtity features may lead to data corruption, theft of personal information and problems with software.";
		[Util.Resources.ResourceAttribute("securityTabOnlineProtectionText")]
		public static string SecurityTabOnlineProtectionText = "Online Protection";
		[Util.Resources.ResourceAttribute("securityTabOfflineProtectionText")]
		public static string SecurityTabOfflineProtectionText = "Offline Protection";
		/// <summary>
		/// Both feature labels end in a colon and are followed by one of the two state texts below,
		/// Activated or Click to Activate.
		/// </summary>
		[Util.Resources.ResourceAttribute("securityTabInternetSecurityText")]
		public static string SecurityTabInternetSecurityText = "Internet Security:";
		[Util.Resources.ResourceAttribute("securityTabAntiTheftText")]
		public static string SecurityTabAntiTheftText = "Anti-theft:";
		[Util.Resources.ResourceAttribute("securityTabActivated")]
		public static string SecurityTabActivated = "Activated";
		[Util.Resources.ResourceAttribute("securityTabActivateLink")]
		public static string SecurityTabActivateLink = "Click to Activate";
		[Util.Resources.ResourceAttribute("securityTabInternetSecurityDescription")]
		public static string SecurityTabInternetSecurityDescription = "Internet Security is a set of features that protects your system from most kinds of threats. The set includes the following features: Real-Time Safe Browsing, Antivirus, and Scheduling. Internet Security automatically blocks threats and vulnerabilities.";
		[Util.Resources.ResourceAttribute("securityTabAntiTheftDescription")]
		public static string SecurityTabAntiTheftDescription = "If your Mac gets lost or stolen, Anti-Theft will track its location, collect all possible information and even make an iSight snapshot of the thief. Then the police representatives can easily find your possessions by using the provided information.";
		[Util.Resources.ResourceAttribute("performanceTabHeader")]
		public static string PerformanceTabHeader = "Software developers release new software updates in case of bugs, ineffective consumption of resources or a need for program modification. That's why it so important to keep apps up to date.";
		/// <summary>
		/// Update Tracker is named in both this value and the next, so renaming the feature means
		/// changing both.
		/// </summary>
		[Util.Resources.ResourceAttribute("performanceTabViewAndManage")]
		public static string PerformanceTabViewAndManage = "You can view and manage application updates in Update Tracker.";
		[Util.Resources.ResourceAttribute("performanceTabGoToUpdateTracker")]
		public static string PerformanceTabGoToUpdateTracker = "Go to Update Tracker";
		/// <summary>
		/// Show and hide activation details form a toggle pair, just as the hide and view details
		/// titles above pair with the two button images further down.
		/// </summary>
		[Util.Resources.ResourceAttribute("showActivationDetails")]
		public static string ShowActivationDetails = "Show Activation Details";
		[Util.Resources.ResourceAttribute("hideActivationDetails")]
		public static string HideActivationDetails = "Hide Activation Details";
		[Util.Resources.ResourceAttribute("demoVersionLimit")]
		public static string DemoVersionLimit = "You have reached the demo version limit.";
		[Util.Resources.ResourceAttribute("systemStatusNotChanged")]
		public static string SystemStatusNotChanged = "Your system status is still";
		[Util.Resources.ResourceAttribute("activationReason")]
		public static string ActivationReason = "To fix the remaining";
		/// <summary>
		/// The escaped double quotes make literal quote marks part of the text, around the same
		/// words used as the InstantActivationButton value.
		/// </summary>
		[Util.Resources.ResourceAttribute("activationAction")]
		public static string ActivationAction = "click \"Instant Activation\".";
		[Util.Resources.ResourceAttribute("instantActivationButton")]
		public static string InstantActivationButton = "Instant Activation";
		[Util.Resources.ResourceAttribute("haveLicenseLink")]
		public static string HaveLicenseLink = "I already have a license";
		/// <summary>
		/// Carries the same {ProductName} token as the cleaning tab header, with the same
		/// string.Format limit.
		/// </summary>
		[Util.Resources.ResourceAttribute("activateTo")]
		public static string ActivateTo = "Activate {ProductName} to:";
		/// <summary>
		/// Fix and RemainingItems are fragments with no number, so a count has to be placed between
		/// them.
		/// </summary>
		[Util.Resources.ResourceAttribute("fix")]
		public static string Fix = "Fix";
		[Util.Resources.ResourceAttribute("remainingItems")]
		public static string RemainingItems = "remaining items now";
		[Util.Resources.ResourceAttribute("activationReasonTwo")]
		public static string ActivationReasonTwo = "Prevent items from occurring on your Mac in the future";
		[Util.Resources.ResourceAttribute("activationReasonThree")]
		public static string ActivationReasonThree = "Get access to a personal Apple Certified technical expert";
		[Util.Resources.ResourceAttribute("recommendedBy")]
		public static string RecommendedBy = "Recommended by:";
		[Util.Resources.ResourceAttribute("applSupport")]
		public static string ApplSupport = "Apple certified support professionals";
		/// <summary>
		/// The key percentTitle also appears in FindFixScanResources, with the value Scanning...
		/// instead. The two classes carry different group names.
		/// </summary>
		[Util.Resources.ResourceAttribute("percentTitle")]
		public static string PercentTitle = "Fixed";
		[Util.Resources.ResourceAttribute("calculating")]
		public static string Calculating = "calculating...";
		[Util.Resources.ResourceAttribute("finish")]
		public static string Finish = "Finish";
		[Util.Resources.ResourceAttribute("tipFromExperts")]
		public static string TipFromExperts = "Tip from Experts:";
		[Util.Resources.ResourceAttribute("scanYourMac")]
		public static string ScanYourMac = "Scan your Mac once every three months";
		/// <summary>
		/// Every entry from here on is a relative image path marked IsLocalizable = false, so none
		/// of them counts as translatable text. Most file names are numbered and some are
		/// descriptive, and each must match an image file exactly.
		/// </summary>
		[Util.Resources.ResourceAttribute("headerImage", IsLocalizable = false)]
		public static string HeaderImagePath = "images/014.png";
		[Util.Resources.ResourceAttribute("supportImage", IsLocalizable = false)]
		public static string SupportImagePath = "images/man2.png";
		[Util.Resources.ResourceAttribute("hideDetailsButtonImage", IsLocalizable = false)]
		public static string HideDetailsButtonImagePath = "images/019.png";
		[Util.Resources.ResourceAttribute("viewDetailsButtonImage", IsLocalizable = false)]
		public static string ViewDetailsButtonImagePath = "images/020.png";
		[Util.Resources.ResourceAttribute("excellentPointImage", IsLocalizable = false)]
		public static string ExcellentPointImagePath = "images/017.png";
		[Util.Resources.ResourceAttribute("excellentEmotionImage", IsLocalizable = false)]
		public static string ExcellentEmotionImagePath = "images/026.png";
		[Util.Resources.ResourceAttribute("mediumPointImage", IsLocalizable = false)]
		public static string MediumPointImagePath = "images/018.png";
		[Util.Resources.ResourceAttribute("mediumEmotionImage", IsLocalizable = false)]
		public static string MediumEmotionImagePath = "images/025.png";
		[Util.Resources.ResourceAttribute("seriousPointImage", IsLocalizable = false)]
		public static string SeriousPointImagePath = "images/027.png";
		[Util.Resources.ResourceAttribute("seriousEmotionImage", IsLocalizable = false)]
		public static string SeriousEmotionImagePath = "images/016.png";
		[Util.Resources.ResourceAttribute("seriousExclamationMarkImage", IsLocalizable = false)]
		public static string SeriousExclamationMarkImagePath = "images/015.png";
		[Util.Resources.ResourceAttribute("seriousTooltipImage", IsLocalizable = false)]
		public static string SeriousTooltipImagePath = "images/021.png";
		[Util.Resources.ResourceAttribute("cleaningTabArrowImage", IsLocalizable = false)]
		public static string CleaningTabArrowImagePath = "images/line-arrow-right.png";
		[Util.Resources.ResourceAttribute("cleaningTabDisplayImage", IsLocalizable = false)]
		public static string CleaningTabDisplayImagePath = "images/after-scan-display.png";
		[Util.Resources.ResourceAttribute("supportTeamImage", IsLocalizable = false)]
		public static string SupportTeamImagePath = "images/dudes.png";
		[Util.Resources.ResourceAttribute("cleaningImage", IsLocalizable = false)]
		public static string CleaningImagePath = "images/010.png";
		[Util.Resources.ResourceAttribute("internetSecurityImage", IsLocalizable = false)]
		public static string InternetSecurityImagePath = "images/internet-security.png";
		/// <summary>
		/// Together with the internet security image above, these pair with the Internet Security
		/// and Anti-theft labels and descriptions in the security tab texts.
		/// </summary>
		[Util.Resources.ResourceAttribute("antiTheftImage", IsLocalizable = false)]
		public static string AntiTheftImagePath = "images/anti-theft.png";
	}
}
