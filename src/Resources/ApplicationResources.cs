/*
 * Declares a named resource group of strings: status indicator names, a live-support title and an
 * account image path. Each field carries a resource key, and its initializer is the default value.
 * The non-localizable entries name assets rather than display text.
 */
using Util;
using Util.Resources;


namespace MacCleaner2.Resources
{
    [ResourceGroup("ApplicationResources")]
    static class ApplicationResources
    {
        /// <summary>
        /// The five status names cover the unknown, good, medium, critical and alert states.
        /// </summary>
        [Resource("systemStatusUnknownLabel", IsLocalizable = false)]
        public static string SystemStatusUnknownLabel = "menu-smile-unknown";

        [Resource("systemStatusGoodLabel", IsLocalizable = false)]
        public static string SystemStatusGoodLabel = "menu-smile-good";

        [Resource("systemStatusMediumLabel", IsLocalizable = false)]
        public static string SystemStatusMediumLabel = "menu-smile-medium";

        [Resource("systemStatusCriticalLabel", IsLocalizable = false)]
        public static string SystemStatusCriticalLabel = "menu-smile-bad";

        [Resource("systemStatusAlertLabel", IsLocalizable = false)]
        public static string SystemStatusAlertLabel = "menu-alert";


        [Resource("liveSupportTitle")]
        public static string LiveSupportTitle = "Live Support";

        [Resource("accountImage", IsLocalizable = false)]
        public static string AccountImage = "images/cyan.png";
    }
}
