/*
 * Holds the default text "Clean" under resource key "clean" in the ApplicationUpdaterMainResources
 * group.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("ApplicationUpdaterMainResources")]
    public static class ApplicationUpdaterMainResources
    {
        [Resource("clean")]
        public static string Clean = "Clean";
    }
}
