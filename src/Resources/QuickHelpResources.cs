/*
 * Default English texts and the title image path for the Quick Help page, each tagged with a key
 * in the QuickHelpResources group. The fields are writable statics, so QuickHelpInitialInfo picks
 * up whatever value each field holds when it is constructed.
 */
namespace MacCleaner2.Resources
{
	[Util.Resources.ResourceGroup("QuickHelpResources")]
	static class QuickHelpResources
	{
		[Util.Resources.Resource("quickHelpTitle")]
		public static string QuickHelpTitle = "Quick Help";

		[Util.Resources.Resource("quickHelpSubtitle")]
		public static string QuickHelpSubtitle = "Customer Support Feature";

		[Util.Resources.Resource("quickHelpSolutionText")]
		public static string QuickHelpSolutionText = "Solution";

		[Util.Resources.Resource("quickHelpDoesNotHelpText")]
		public static string QuickHelpDoesNotHelpText = "It Doesn't Help Me";

		[Util.Resources.Resource("quickHelpGotItText")]
		public static string QuickHelpGotItText = "Okay! I Got it!";

		/// <summary>
		/// IsLocalizable = false marks this as a file path that should not be translated.
		/// </summary>
		[Util.Resources.Resource("quickHelpTitleImage", IsLocalizable = false)]
		public static string QuickHelpTitleImage = "images/icon-quick-help.png";
	}
}
