/*
 * Titles and image names for confirmation dialogs, each bound to a key in the
 * ConfirmationResources group. Title strings are localizable. Image entries are flagged
 * IsLocalizable = false, so the same name is kept in every language.
 */
namespace MacCleaner2.Resources
{
  [Util.Resources.ResourceGroupAttribute("ConfirmationResources")]
  public static class ConfirmationResources
  {
    [Util.Resources.ResourceAttribute("deleteTitle")]
    public static string DeleteTitle = "Are you sure want to delete selected files";

    [Util.Resources.ResourceAttribute(
      "deleteImage",
      IsLocalizable = false)]
    public static string DeleteImage = "question";

    [Util.Resources.ResourceAttribute("rebootTitle")]
    public static string RebootTitle = "Please restart your Mac now to finish cleanup!";

    [Util.Resources.ResourceAttribute(
      "rebootImage",
      IsLocalizable = false)]
    public static string RebootImage = "info";

    [Util.Resources.ResourceAttribute("rebootBlockerTitle")]
    public static string RebootBlockerTitle = "Your Mac is restarting. Please wait.";

    [Util.Resources.ResourceAttribute(
      "rebootBlockerImage",
      IsLocalizable = false)]
    public static string RebootBlockerImage = "sandglass";

    /// <summary>
    /// This title and the one after it have no image entry of their own here.
    /// </summary>
    [Util.Resources.ResourceAttribute("avNotDownloadedTitle")]
    public static string AvNotDownloadedTitle = "Antivirus is not downloaded";

    [Util.Resources.ResourceAttribute("checkConnectionTitle")]
    public static string CheckConnectionTitle = "Check your internet connection";

    /// <summary>
    /// The resource key is "wifi" and is set independently of the field name
    /// AvInstallationFailedImage.
    /// </summary>
    [Util.Resources.ResourceAttribute(
      "wifi",
      IsLocalizable = false)]
    public static string AvInstallationFailedImage = "wifi";
  }
}
