/*
 * Declares one string resource, key "clean", in its resource group, with default text "Clean".
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("UninstallerMainResources")]
    public static class UninstallerMainResources
    {
        [Resource("clean")]
        public static string Clean = "Clean";
    }
}
