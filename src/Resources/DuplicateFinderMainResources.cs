/*
 * Holds the default text "Clean" under key "clean" in the DuplicateFinderMainResources group.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("DuplicateFinderMainResources")]
    public static class DuplicateFinderMainResources
    {
        [Resource("clean")]
        public static string Clean = "Clean";
    }
}
