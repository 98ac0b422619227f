/*
 * Default English texts for activation outcomes, each bound to a resource key in the
 * ActivationManagerResources group. MCJsActivationManager picks one of them for each result it
 * reports.
 */
namespace MacCleaner2.Resources
{
  [Util.Resources.ResourceGroupAttribute("ActivationManagerResources")]
  internal static class ActivationManagerResources
  {
    [Util.Resources.ResourceAttribute("invalidActivationCode")]
    public static string InvalidActivationCode = "Your activation code is not valid. Make sure that the serial number you have entered matches the one in your order confirmation e-mail.";
    [Util.Resources.ResourceAttribute("noInternetConnection")]
    public static string NoInternetConnection = "No Internet connection. Make sure your connection is active and try again.";
    [Util.Resources.ResourceAttribute("limitReached")]
    public static string LimitReached = "Warning! You have reached the usage limit for this serial number.";
    [Util.Resources.ResourceAttribute("activationFailed")]
    public static string ActivationFailed = "Activation failed. Please, try again.";
    /// <summary>
    /// Sent to the reject callback when script code passes a null or undefined code, before any
    /// activation attempt is made.
    /// </summary>
    [Util.Resources.ResourceAttribute("activationCodeIsRequired")]
    public static string ActivationCodeIsRequired = "License code is required.";
  }
}
