/*
 * Declares the antivirus main-button labels as static strings, tagged with the AntivirusResources
 * group name and per-label resource keys.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("AntivirusResources")]
    public static class AntivirusResources
    {
        [Resource("activate")]
        public static string Activate = "Activate";

        [Resource("downloadAntivirus")]
        public static string DownloadAntivirus = "Download Antivirus";
    }
}
