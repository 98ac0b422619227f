/*
 * Provides the default English texts and slide image paths for the scan screen.
 * FindFixScanInitialInfo reads the title, the two label texts and the four step entries in
 * numbered order. FindFixScanUpdateInfo reads TimeTitle, PercentTitle, UndefinedTimeLeftText and
 * the two second words on each update.
 */
namespace MacCleaner2.Resources
{
	[Util.Resources.ResourceGroupAttribute("FindFixScanResources")]
	public static class FindFixScanResources
	{
		[Util.Resources.ResourceAttribute("title")]
		public static string Title = "How does Find & Fix work";
		/// <summary>
		/// Used twice: as the static time label in the initial info, and as the prefix of the live
		/// text, as in Time left: 12 seconds.
		/// </summary>
		[Util.Resources.ResourceAttribute("timeTitle")]
		public static string TimeTitle = "Time left:";
		/// <summary>
		/// Also the prefix of the live percentage text, followed by a space and the formatted
		/// progress.
		/// </summary>
		[Util.Resources.ResourceAttribute("percentTitle")]
		public static string PercentTitle = "Scanning...";
		/// <summary>
		/// Each step name holds only its number, a period and a trailing space. The description is
		/// a separate field, so one visible step line is split across two values.
		/// </summary>
		[Util.Resources.ResourceAttribute("stepName1")]
		public static string StepName1 = "1. ";
		[Util.Resources.ResourceAttribute("stepDescription1")]
		public static string StepDescription1 = "Scan your Mac";
		[Util.Resources.ResourceAttribute("stepImage1", IsLocalizable = false)]
		public static string StepImage1 = "images/slide1.png";
		[Util.Resources.ResourceAttribute("stepName2")]
		public static string StepName2 = "2. ";
		[Util.Resources.ResourceAttribute("stepDescription2")]
		public static string StepDescription2 = "Support 24 hours / 7 days";
		[Util.Resources.ResourceAttribute("stepImage2", IsLocalizable = false)]
		public static string StepImage2 = "images/slide2.png";
		[Util.Resources.ResourceAttribute("stepName3")]
		public static string StepName3 = "3. ";
		[Util.Resources.ResourceAttribute("stepDescription3")]
		public static string StepDescription3 = "Fix all issues";
		[Util.Resources.ResourceAttribute("stepImage3", IsLocalizable = false)]
		public static string StepImage3 = "images/slide3.png";
		[Util.Resources.ResourceAttribute("stepName4")]
		public static string StepName4 = "4. ";
		[Util.Resources.ResourceAttribute("stepDescription4")]
		public static string StepDescription4 = "Enjoy optimized Mac!";
		[Util.Resources.ResourceAttribute("stepImage4", IsLocalizable = false)]
		public static string StepImage4 = "images/slide4.png";
		/// <summary>
		/// Replaces the time text whenever the service reports no remaining-time estimate. The
		/// numeric time-left value is not changed in that case.
		/// </summary>
		[Util.Resources.ResourceAttribute("undefinedTimeLeftText")]
		public static string UndefinedTimeLeftText = "...";
		/// <summary>
		/// The singular is chosen only for exactly one second; 0 and every other count take the
		/// plural.
		/// </summary>
		[Util.Resources.ResourceAttribute("secondSingle")]
		public static string SecondSingle = "second";
		[Util.Resources.ResourceAttribute("secondsPlural")]
		public static string SecondsPlural = "seconds";
	}
}
