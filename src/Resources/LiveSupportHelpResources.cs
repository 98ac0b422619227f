namespace MacCleaner2.Resources
{
    using Util.Resources;

    /// <summary>
    /// Contains resources of the LiveSupportHelp.xml file.
    /// </summary>
    [ResourceGroup("LiveSupportHelpResources")]
    internal static class LiveSupportHelpResources
    {
        /// <summary>The value related to the 'title' resource.</summary>
        [Resource("title")]
        public static string Title = "Help";

        /// <summary>The value related to the 'imagePath' resource.</summary>
        [Resource("imagePath", IsLocalizable = false)]
        public static string ImagePath = "images/024.png";

        /// <summary>The value related to the 'helpTabInitialInfoTitle' resource.</summary>
        [Resource("helpTabInitialInfoTitle")]
        public static string HelpTabInitialInfoTitle = "Choose the nature of problem";

        /// <summary>The value related to the 'helpTabInitialInfoContactUsText' resource.</summary>
        [Resource("helpTabInitialInfoContactUsText")]
        public static string HelpTabInitialInfoContactUsText = "Contact Us";
    }
}
