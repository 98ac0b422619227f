/*
 * Holds the localized text and image paths the activation window's script reads, grouped by the
 * activation, error and intro views. The constructor copies each value from
 * ActivationWindowResources once, and the DataContract attributes fix the key each property is
 * serialized under. MCJsActivationWindow builds one instance and returns it, serialized to JSON,
 * from its getInitialInfo call.
 */
using MacCleaner2.Resources;
using System.Runtime.Serialization;
using Util.Logs;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.Windows
{
    /// <summary>
    /// JsDataClass exposes the type to the script layer as data and DataContract names the
    /// serialized object; each DataMember Name below is the key the serialized value appears under,
    /// so changing a Name changes what the script sees.
    /// </summary>
    [JsDataClass]
    [DataContract(Name = "ActivationWindowInitialInfo")]
    sealed class ActivationWindowInitialInfo
    {
        #region ActivationView Data

        /// <summary>
        /// Activation view properties have private setters, so they are fixed once the constructor
        /// runs, while the error and intro view properties below can be reassigned by any code
        /// holding the instance.
        /// </summary>
        [DataMember(Name = "enterActivationCode")]
        public string EnterActivationCode { get; private set; }

        [DataMember(Name = "activationCodeWasSentAfterPurchase")]
        public string ActivationCodeWasSentAfterPurchase { get; private set; }

        [DataMember(Name = "noActivationCode")]
        public string NoActivationCode { get; private set; }

        [DataMember(Name = "getActivationCode")]
        public string GetActivationCode { get; private set; }

        [DataMember(Name = "purchaseLicenseToGetFullAccess")]
        public string PurchaseLicenseToGetFullAccess { get; private set; }

        [DataMember(Name = "cancel")]
        public string Cancel { get; private set; }

        [DataMember(Name = "next")]
        public string Next { get; private set; }

        [DataMember(Name = "activationCode")]
        public string ActivationCode { get; private set; }

        [DataMember(Name = "connectLicense")]
        public string ConnectLicense { get; private set; }

        [DataMember(Name = "toYourAccount")]
        public string ToYourAccount { get; private set; }

        /// <summary>
        /// Image entries hold relative paths such as images/modal-envelope.png rather than display
        /// text.
        /// </summary>
        [DataMember(Name = "envelopeImage")]
        public string EnvelopeImage { get; private set; }

        [DataMember(Name = "basketImage")]
        public string BasketImage { get; private set; }

        #endregion

        #region ErrorView Data

        /// <summary>
        /// Only the invalid-code message is included here; the other activation messages reach the
        /// script later through the window's onError and onSuccessfulResult events.
        /// </summary>
        [DataMember(Name = "activationCodeIsNotValid")]
        public string ActivationCodeIsNotValid { get; set; }
        #endregion

        #region IntroView Data

        [DataMember(Name = "congratulations")]
        public string Congratulations { get; set; }

        [DataMember(Name = "productIs")]
        public string ProductIs { get; set; }

        [DataMember(Name = "activated")]
        public string Activated { get; set; }

        [DataMember(Name = "exclamationMark")]
        public string ExclamationMark { get; set; }

        [DataMember(Name = "accessUniqueUtilities")]
        public string AccessUniqueUtilities { get; set; }

        [DataMember(Name = "increaseSystemSecurity")]
        public string IncreaseSystemSecurity { get; set; }

        [DataMember(Name = "maintainSystemInGoodCondition")]
        public string MaintainSystemInGoodCondition { get; set; }

        [DataMember(Name = "contactOurSupport")]
        public string ContactOurSupport { get; set; }

        [DataMember(Name = "ok")]
        public string Ok { get; set; }

        [DataMember(Name = "utilitiesImage")]
        public string UtilitiesImage { get; set; }

        [DataMember(Name = "securityImage")]
        public string SecurityImage { get; set; }

        [DataMember(Name = "systemImage")]
        public string SystemImage { get; set; }

        [DataMember(Name = "contactImage")]
        public string ContactImage { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Snapshots the current resource values: the ActivationWindowResources fields are plain
        /// mutable statics, so reassigning one afterwards does not change an instance already
        /// built. Text is copied unchanged, so a placeholder such as {ProductName} in
        /// PurchaseLicenseToGetFullAccess is not expanded by this code.
        /// </summary>
        public ActivationWindowInitialInfo()
        {
            #region ActivationView Data

            EnterActivationCode = ActivationWindowResources.EnterActivationCode;
            ActivationCodeWasSentAfterPurchase = ActivationWindowResources.ActivationCodeWasSentAfterPurchase;
            NoActivationCode = ActivationWindowResources.NoActivationCode;
            GetActivationCode = ActivationWindowResources.GetActivationCode;
            PurchaseLicenseToGetFullAccess = ActivationWindowResources.PurchaseLicenseToGetFullAccess;
            Cancel = ActivationWindowResources.Cancel;
            Next = ActivationWindowResources.Next;
            ActivationCode = ActivationWindowResources.ActivationCode;
            ConnectLicense = ActivationWindowResources.ConnectLicense;
            ToYourAccount = ActivationWindowResources.ToYourAccount;
            EnvelopeImage = ActivationWindowResources.EnvelopeImage;
            BasketImage = ActivationWindowResources.BasketImage;
            #endregion

            #region IntroView Data

            Congratulations = ActivationWindowResources.Congratulations;
            ProductIs = ActivationWindowResources.ProductIs;
            Activated = ActivationWindowResources.Activated;
            ExclamationMark = ActivationWindowResources.ExclamationMark;
            AccessUniqueUtilities = ActivationWindowResources.AccessUniqueUtilities;
            IncreaseSystemSecurity = ActivationWindowResources.IncreaseSystemSecurity;
            MaintainSystemInGoodCondition = ActivationWindowResources.MaintainSystemInGoodCondition;
            ContactOurSupport = ActivationWindowResources.ContactOurSupport;
            Ok = ActivationWindowResources.Ok;
            UtilitiesImage = ActivationWindowResources.UtilitiesImage;
            SecurityImage = ActivationWindowResources.SecurityImage;
            SystemImage = ActivationWindowResources.SystemImage;
            ContactImage = ActivationWindowResources.ContactImage;
            #endregion

            #region ErrorView Data

            // Assigned last although declared before the intro block; each assignment is
            // independent, so the order has no effect.
            ActivationCodeIsNotValid = ActivationWindowResources.ActivationCodeIsNotValid;
            #endregion
        }

        #endregion
    }
}
