/*
 * Holds the default text "Clean" under key "clean" in the EraserMainResources group.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("EraserMainResources")]
    public static class EraserMainResources
    {
        [Resource("clean")]
        public static string Clean = "Clean";
    }
}
