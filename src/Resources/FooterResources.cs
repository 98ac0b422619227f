/*
 * Default English strings for the footer, registered under the "FooterResources" group with the
 * keys given in each Resource attribute. The fields are static and not readonly, so they can be
 * reassigned at run time. The footer view model reads them on each call, except the two that
 * FooterInfo copies at construction.
 */
using System.Diagnostics.CodeAnalysis;

using Util;
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("FooterResources")]
    [SuppressMessage("Microsoft.Design", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public static class FooterResources
    {
        [Resource("instantActivation")]
        public static string InstantActivation = "Instant Activation";

        [Resource("learnMore")]
        public static string LearnMore = "Learn more about each feature in the Live Support bar on the right.";

        [Resource("showLiveSupport")]
        public static string ShowLiveSupport = "Show Live Support";

        [Resource("hideLiveSupport")]
        public static string HideLiveSupport = "Hide Live Support";

        /// <summary>
        /// LeftArrow and RightArrow hold HTML entity text, not the characters themselves. The
        /// footer uses LeftArrow while the pane is opened and RightArrow otherwise.
        /// </summary>
        [Resource("leftArrow")]
        public static string LeftArrow = "&raquo;";

        [Resource("rightArrow")]
        public static string RightArrow = "&laquo;";
    }
}
