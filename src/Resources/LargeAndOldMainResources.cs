/*
 * Holds the default text "Clean" under key "clean" in the LargeAndOldMainResources group.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("LargeAndOldMainResources")]
    public static class LargeAndOldMainResources
    {
        [Resource("clean")]
        public static string Clean = "Clean";
    }
}
