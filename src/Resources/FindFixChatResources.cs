/*
 * Supplies the default English texts and image paths for the chat screen and its assistant card,
 * grouped under two resource group names. Each resource key equals the data member name of the
 * field that FindFixChatInitialInfo or AssistantInfo copies the value into, for example timerText
 * or degreeImage.
 */
namespace MacCleaner2.Resources
{
	[Util.Resources.ResourceGroupAttribute("FindFixChatInitialInfoResources")]
	static class FindFixChatInitialInfoResources
	{
		[Util.Resources.ResourceAttribute("timerText")]
		public static string TimeTitle = " mins left until formalization of the report.";
		[Util.Resources.ResourceAttribute("viewHistoryText")]
		public static string ViewHistoryTitle = "View history";
		[Util.Resources.ResourceAttribute("helpTextToSend")]
		public static string MsgAreaTitle = "Press Return to send your massege";
	}

	[Util.Resources.ResourceGroupAttribute("AssistantInfoResources")]
	static class AssistantInfoResources
	{
		[Util.Resources.ResourceAttribute("name")]
		public static string SupportName = "JORDAN";
		[Util.Resources.ResourceAttribute("role")]
		public static string Position = "Senior Support Engineer";
		[Util.Resources.ResourceAttribute("certificate")]
		public static string Certificate = "Apple Certified";
		[Util.Resources.ResourceAttribute("support")]
		public static string Support = "Support Professional";
		[Util.Resources.ResourceAttribute("degree")]
		public static string Degree = "Technikal Master Degree";
		[Util.Resources.ResourceAttribute("achievement")]
		public static string Achievement = "19627 Macs successfully reviewed";
		/// <summary>
		/// The three image entries are relative file paths rather than display text, which is why
		/// they are marked IsLocalizable = false.
		/// </summary>
		[Util.Resources.ResourceAttribute("degreeImage", IsLocalizable = false)]
		public static string DegreeImagePath = "images/012.png";
		[Util.Resources.ResourceAttribute("image", IsLocalizable = false)]
		public static string ImagePath = "images/man1.png";
		[Util.Resources.ResourceAttribute("achievementImage", IsLocalizable = false)]
		public static string AchievementImagePath = "images/013.png";
	}
}
