/*
 * Default English strings for the About tab of the live support pane, grouped under
 * "LiveSupportAboutResources". The two image paths are marked IsLocalizable = false because they
 * are file paths, not display text. The others are translatable. The About tab view model picks
 * among these by the selected menu item.
 */
using System.Diagnostics.CodeAnalysis;

using Util;
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("LiveSupportAboutResources")]
    [SuppressMessage("Microsoft.Design", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    static class LiveSupportAboutResources
    {
        [Resource("title")]
        public static string Title = "About";

        [Resource("imagePath", IsLocalizable = false)]
        public static string ImagePath = "images/023.png";

        /// <summary>
        /// The trailing space matters, because the item title is appended directly. "What is " +
        /// "X" + " ?" gives "What is X ?".
        /// </summary>
        [Resource("aboutTabUpdateInfoTitle")]
        public static string AboutTabUpdateInfoTitle = "What is ";

        /// <summary>
        /// This is the generic fallback description for every menu item other than System Status
        /// and Anti-Theft.
        /// </summary>
        [Resource("aboutTabUpdateInfoDescription")]
        public static string AboutTabUpdateInfoDescription = "Description text.";

        /// <summary>
        /// The home image and text are filled only for menu items other than System Status.
        /// </summary>
        [Resource("aboutTabUpdateInfoHomeImage", IsLocalizable = false)]
        public static string AboutTabUpdateInfoHomeImage = "images/icon-blue-house.png";

        [Resource("aboutTabUpdateInfoHomeText")]
        public static string AboutTabUpdateInfoHomeText = "Show Welcome Screen";

        /// <summary>
        /// The three list items are filled only for System Status, where they follow
        /// SystemStatusDescription.
        /// </summary>
        [Resource("aboutTabUpdateInfoListItem1")]
        public static string AboutTabUpdateInfoListItem1 = "Security Tools: Checks whether the Internet Security and Anti-Theft plugins are installed.";

        [Resource("aboutTabUpdateInfoListItem2")]
        public static string AboutTabUpdateInfoListItem2 = "Junk Files: Runs Fast Cleanup and shows you how many junk files have been found on your Mac.";

        [Resource("aboutTabUpdateInfoListItem3")]
        public static string AboutTabUpdateInfoListItem3 = "Optimization Tweaks: Searches for outdated applications.";

        /// <summary>
        /// Ends with a colon that leads into the three list items shown under it.
        /// </summary>
        [Resource("systemStatusDescription")]
        public static string SystemStatusDescription = "System Status shows the overall state of your Mac, your license information and allows you to manage it on the account page. System Status displays all found items for you to fix them with one click. There are three categories of tools to fix the found items:";

        /// <summary>
        /// The Anti-Theft text is shown with the home image and text, not with the list items.
        /// </summary>
        [Resource("antiTheftDescription")]
        public static string AntiTheftDescription = "If your Mac gets lost or stolen, Anti-Theft will track its location and even take an iSight snapshot of the thief. Please turn on Anti-Theft right now, then remember the instructions on the Anti-Theft tab and follow them if you lose your Mac.";
    }
}
