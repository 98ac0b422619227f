/*
 * Holds the localizable "Update" text that the updater switcher shows as its clean-button title.
 */
namespace MacCleaner2.Resources
{
  [Util.Resources.ResourceGroupAttribute("UpdaterResources")]
  internal static class UpdaterResources
  {
    [Util.Resources.ResourceAttribute("update")]
    public static string Update = "Update";
  }
}
