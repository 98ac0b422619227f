/*
 * Declares the default English text and image paths for the activation window as named resources.
 * Each Resource key matches the DataMember name used by ActivationWindowInitialInfo, and the
 * fields are non-readonly statics, so their values can be replaced at runtime before an info
 * object copies them.
 */
using Util.Resources;

namespace MacCleaner2.Resources
{
    [ResourceGroup("ActivationWindowResources")]
    public static class ActivationWindowResources
    {
        #region ActivationView Data

        [Resource("enterActivationCode")]
        public static string EnterActivationCode = "Enter Activation Code";

        [Resource("activationCodeWasSentAfterPurchase")]
        public static string ActivationCodeWasSentAfterPurchase = "Activation code was sent to your email after your purchase.";

        [Resource("noActivationCode")]
        public static string NoActivationCode = "No Activation Code?";

        [Resource("getActivationCode")]
        public static string GetActivationCode = "Get Activation Code";

        /// <summary>
        /// {ProductName} is stored as a literal placeholder; nothing in this class substitutes it.
        /// </summary>
        [Resource("purchaseLicenseToGetFullAccess")]
        public static string PurchaseLicenseToGetFullAccess = "Purchase a license to get full access to all features of {ProductName}.";

        [Resource("cancel")]
        public static string Cancel = "Cancel";

        /// <summary>
        /// The key stays next while the default label reads Activate.
        /// </summary>
        [Resource("next")]
        public static string Next = "Activate";

        [Resource("activationCode")]
        public static string ActivationCode = "Activation Code";

        [Resource("connectLicense")]
        public static string ConnectLicense = "Connect License";

        [Resource("toYourAccount")]
        public static string ToYourAccount = "to your {ProductName} Account";

        /// <summary>
        /// Image paths are marked IsLocalizable = false, unlike the text entries.
        /// </summary>
        [Resource("envelopeImage", IsLocalizable = false)]
        public static string EnvelopeImage = "images/modal-envelope.png";

        [Resource("basketImage", IsLocalizable = false)]
        public static string BasketImage = "images/modal-basket.png";
        #endregion

        #region ErrorView Data

        /// <summary>
        /// Of this group only ActivationCodeIsNotValid is copied into the initial info; the rest
        /// are raised at runtime by MCJsActivationWindow through its onError and onSuccessfulResult
        /// events.
        /// </summary>
        [Resource("activationCodeIsNotValid")]
        public static string ActivationCodeIsNotValid = "Your activation code is not valid. Make sure that the serial number you have entered matches the one in your order confirmation e-mail.";

        /// <summary>
        /// Shown when activation returns NoInternetConnection.
        /// </summary>
        [Resource("noInternetConnectionError")]
        public static string NoInternetConnectionError = "No Internet connection. Make sure your connection is active and try again.";

        /// <summary>
        /// Shown for ActivationsLimitReached.
        /// </summary>
        [Resource("limitReachedError")]
        public static string LimitReachedError = "Warning! You have reached the usage limit for this serial number.";

        /// <summary>
        /// Shown for ActivationFailed, Unexpected and any unlisted result.
        /// </summary>
        [Resource("activationFailedError")]
        public static string ActivationFailedError = "Activation failed. Please, try again.";

        [Resource("activationCodeIsValid")]
        public static string ActivationCodeIsValid = "Your activation code is valid.";

        /// <summary>
        /// Raised before any activation attempt when the entered code is undefined or blank.
        /// </summary>
        [Resource("activationCodeIsRequired")]
        public static string ActivationCodeIsRequired = "License code is required.";
        #endregion

        #region IntroView Data
        /// <summary>
        /// ProductIs, Activated and ExclamationMark are kept as separate entries rather than one
        /// sentence.
        /// </summary>
        [Resource("congratulations")]
        public static string Congratulations = "Congratulations!";

        [Resource("productIs")]
        public static string ProductIs = "{ProductName} is";

        [Resource("activated")]
        public static string Activated = "Activated";

        [Resource("exclamationMark")]
        public static string ExclamationMark = "!";

        /// <summary>
        /// The number of utilities is fixed text, not computed.
        /// </summary>
        [Resource("accessUniqueUtilities")]
        public static string AccessUniqueUtilities = "Access 16 unique utilities";

        [Resource("increaseSystemSecurity")]
        public static string IncreaseSystemSecurity = "Increase system security";

        [Resource("maintainSystemInGoodCondition")]
        public static string MaintainSystemInGoodCondition = "Maintain you Mac's system in good condition";

        [Resource("contactOurSupport")]
        public static string ContactOurSupport = "Contact our customer support 24/7";

        [Resource("ok")]
        public static string Ok = "Ok";

        /// <summary>
        /// Intro image paths, also not localizable.
        /// </summary>
        [Resource("utilitiesImage", IsLocalizable = false)]
        public static string UtilitiesImage = "images/modal-utilities.png";

        [Resource("securityImage", IsLocalizable = false)]
        public static string SecurityImage = "images/modal-security.png";

        [Resource("systemImage", IsLocalizable = false)]
        public static string SystemImage = "images/modal-condition.png";

        [Resource("contactImage", IsLocalizable = false)]
        public static string ContactImage = "images/modal-feedback.png";
        #endregion
    }
}
