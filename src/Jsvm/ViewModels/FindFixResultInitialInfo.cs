/*
 * Collects the fixed, localized strings and image paths for a result view with cleaning, security
 * and performance tabs, and exposes them as one serializable data object. The constructor copies
 * each value out of resource classes: mostly FindFixResultResources, plus two from
 * FindFixChatInitialInfoResources and one from AssistantInfoResources. Each property carries a
 * camel-case DataMember name, and serialized output uses that name rather than the C# property
 * name. Nothing here changes after construction. Counts and progress come from
 * FindFixResultUpdateInfo, which picks among the same three item-count resource strings.
 */
using System.Runtime.Serialization;
using Util.Scripting.JavaScript;

using res = MacCleaner2.Resources;

namespace MacCleaner2.Jsvm.ViewModels
{
    /// <summary>
    /// The class is marked both as a script data class and as a data contract. The contract Name
    /// fixes the serialized type name, so renaming the C# class leaves the output unchanged.
    /// Renaming any DataMember Name, however, changes the key that readers of the serialized object
    /// must look up.
    /// </summary>
    [JsDataClass]
    [DataContract(Name = "FindFixResultInitialInfo")]
    internal sealed class FindFixResultInitialInfo
    {
        /// <summary>
        /// Each resource property is read once, here, so an instance holds whatever the resource
        /// classes returned at that moment. Text that the resource classes return later reaches
        /// consumers only through a new instance. None of these assignments reads another property
        /// of this class, so their order has no effect on the result.
        /// </summary>
        public FindFixResultInitialInfo()
        {
            CleaningTitle = res.FindFixResultResources.CleaningTitle;
            SecurityTitle = res.FindFixResultResources.SecurityTitle;

            PerformanceTitle = res.FindFixResultResources.PerformanceTitle;
            // The history and message-area titles come from FindFixChatInitialInfoResources, not
            // the result resources. Changing their wording means editing that resource class. The
            // message-area title is serialized under helpTextToSend.
            HistoryTitle = res.FindFixChatInitialInfoResources.ViewHistoryTitle;
            MessageAreaTitle = res.FindFixChatInitialInfoResources.MsgAreaTitle;

            LowCriticalityMeasurementTitle = res.FindFixResultResources.LowCriticalityMeasurementTitle;
            HighCriticalityMeasurementTitle = res.FindFixResultResources.HighCriticalityMeasurementTitle;
            MediumCriticalityMeasurementTitle = res.FindFixResultResources.MediumCriticalityMeasurementTitle;

            SupportImagePath = res.FindFixResultResources.SupportImagePath;
            // SupportName is the only value taken from AssistantInfoResources. The support image
            // and label next to it come from FindFixResultResources.
            SupportName = res.AssistantInfoResources.SupportName;
            SupportLabel = res.FindFixResultResources.SupportLabel;

            // The resource property is HeaderImagePath, but this property is HeaderImage,
            // serialized as headerImage. Several image members here drop the Path suffix on one
            // side or the other, so match them by the assignment, not by spelling.
            HeaderImage = res.FindFixResultResources.HeaderImagePath;
            Header = res.FindFixResultResources.Header;
            Subheader = res.FindFixResultResources.Subheader;
            TooltipText = res.FindFixResultResources.TooltipText;

            SystemStatusTitle = res.FindFixResultResources.SystemStatusTitle;
            // Both the hide-details and view-details pairs (title plus image path) are sent
            // together. Nothing in this class selects which pair applies.
            HideDetailsButtonTitle = res.FindFixResultResources.HideDetailsButtonTitle;
            HideDetailsButtonImagePath = res.FindFixResultResources.HideDetailsButtonImagePath;
            ViewDetailsButtonTitle = res.FindFixResultResources.ViewDetailsButtonTitle;
            ViewDetailsButtonImagePath = res.FindFixResultResources.ViewDetailsButtonImagePath;
            FixItemsSafelyButtonTitle = res.FindFixResultResources.FixItemsSafelyButtonTitle;

            ExcellentPointImagePath = res.FindFixResultResources.ExcellentPointImagePath;
            ExcellentEmotionImagePath = res.FindFixResultResources.ExcellentEmotionImagePath;
            MediumPointImagePath = res.FindFixResultResources.MediumPointImagePath;
            MediumEmotionImagePath = res.FindFixResultResources.MediumEmotionImagePath;
            SeriousPointImagePath = res.FindFixResultResources.SeriousPointImagePath;
            SeriousEmotionImagePath = res.FindFixResultResources.SeriousEmotionImagePath;

            // These are the zero-item, one-item and many-item texts that FindFixResultUpdateInfo's
            // MagnitudeInItems helpers choose between. Sending the same resource strings here
            // keeps the static labels and the built count phrases worded alike.
            TabItemsText = res.FindFixResultResources.TabItemsText;
            TabNoItemsText = res.FindFixResultResources.TabNoItemsText;
            TabOneItemText = res.FindFixResultResources.TabOneItemText;

            CleaningTabHeader = res.FindFixResultResources.CleaningTabHeader;
            CleaningTabArrowImage = res.FindFixResultResources.CleaningTabArrowImagePath;
            CleaningTabItemsSizeText = res.FindFixResultResources.CleaningTabItemsSizeText;
            CleaningTabDisplayImagePath = res.FindFixResultResources.CleaningTabDisplayImagePath;
            CleaningTabDisplayImageFrontText = res.FindFixResultResources.CleaningTabDisplayImageFrontText;
            CleaningTabAdvice = res.FindFixResultResources.CleaningTabAdvice;
            CleaningTabAdviceItemOne = res.FindFixResultResources.CleaningTabAdviceItemOne;
            CleaningTabAdviceItemTwo = res.FindFixResultResources.CleaningTabAdviceItemTwo;
            CleaningTabAdviceItemThree = res.FindFixResultResources.CleaningTabAdviceItemThree;

            SecurityTabHeader = res.FindFixResultResources.SecurityTabHeader;
            SecurityTabOnlineProtectionText = res.FindFixResultResources.SecurityTabOnlineProtectionText;
            SecurityTabInternetSecurityText = res.FindFixResultResources.SecurityTabInternetSecurityText;
            SecurityTabAntiTheftText = res.FindFixResultResources.SecurityTabAntiTheftText;
            SecurityTabActivateLink = res.FindFixResultResources.SecurityTabActivateLink;
            SecurityTabActivated = res.FindFixResultResources.SecurityTabActivated;
            SecurityTabInternetSecurityDescription = res.FindFixResultResources.SecurityTabInternetSecurityDescription;
            SecurityTabAntiTheftDescription = res.FindFixResultResources.SecurityTabAntiTheftDescription;

            PerformanceTabHeader = res.FindFixResultResources.PerformanceTabHeader;
            PerformanceTabViewAndManage = res.FindFixResultResources.PerformanceTabViewAndManage;
            PerformanceTabGoToUpdateTracker = res.FindFixResultResources.PerformanceTabGoToUpdateTracker;

            ShowActivationDetails = res.FindFixResultResources.ShowActivationDetails;

            HideActivationDetails = res.FindFixResultResources.HideActivationDetails;

            DemoVersionLimit = res.FindFixResultResources.DemoVersionLimit;

            SystemStatusNotChanged = res.FindFixResultResources.SystemStatusNotChanged;
            // The three activation reasons are separate members rather than a collection. A fourth
            // reason would need its own property, DataMember name and assignment in this
            // constructor.
            ActivationReason = res.FindFixResultResources.ActivationReason;
            ActivationAction = res.FindFixResultResources.ActivationAction;
            InstantActivationButton = res.FindFixResultResources.InstantActivationButton;
            HaveLicenseLink = res.FindFixResultResources.HaveLicenseLink;
            ActivateTo = res.FindFixResultResources.ActivateTo;
            Fix = res.FindFixResultResources.Fix;
            RemainingItems = res.FindFixResultResources.RemainingItems;
            ActivationReasonTwo = res.FindFixResultResources.ActivationReasonTwo;
            ActivationReasonThree = res.FindFixResultResources.ActivationReasonThree;

            RecommendedBy = res.FindFixResultResources.RecommendedBy;
            ApplSupport = res.FindFixResultResources.ApplSupport;
            SupportTeamImagePath = res.FindFixResultResources.SupportTeamImagePath;
            
            CleaningImagePath = res.FindFixResultResources.CleaningImagePath;
            SeriousExclamationMarkImagePath = res.FindFixResultResources.SeriousExclamationMarkImagePath;
            SeriousTooltipImagePath = res.FindFixResultResources.SeriousTooltipImagePath;

            InternetSecurityImagePath = res.FindFixResultResources.InternetSecurityImagePath;
            AntiTheftImagePath = res.FindFixResultResources.AntiTheftImagePath;
            // The offline-protection text is assigned here, apart from the online-protection text.
            // Since each line reads an independent resource value, placement among the assignments
            // changes nothing.
            SecurityTabOfflineProtectionText = res.FindFixResultResources.SecurityTabOfflineProtectionText;

            Finish = res.FindFixResultResources.Finish;
            TipFromExperts = res.FindFixResultResources.TipFromExperts;
            ScanYourMac = res.FindFixResultResources.ScanYourMac;
        }

        /// <summary>
        /// Setters are private, so outside code can read but not replace a value. Only the
        /// constructor, or a data-contract serializer restoring the object, fills them.
        /// </summary>
        [DataMember(Name = "cleaningTitle")]
        public string CleaningTitle { get; private set; }

        [DataMember(Name = "securityTitle")]
        public string SecurityTitle { get; private set; }

        [DataMember(Name = "performanceTitle")]
        public string PerformanceTitle { get; private set; }

        /// <summary>
        /// The serialized key viewHistoryText does not resemble the property name HistoryTitle, so
        /// a search for one name will not find the other.
        /// </summary>
        [DataMember(Name = "viewHistoryText")]
        public string HistoryTitle { get; private set; }

        [DataMember(Name = "helpTextToSend")]
        public string MessageAreaTitle { get; private set; }

        /// <summary>
        /// Image members are serialized with an Image suffix even where the property ends in
        /// ImagePath. For example, SupportImagePath becomes supportImage.
        /// </summary>
        [DataMember(Name = "supportImage")]
        public string SupportImagePath { get; private set; }

        [DataMember(Name = "supportName")]
        public string SupportName { get; private set; }

        [DataMember(Name = "supportLabel")]
        public string SupportLabel { get; private set; }

        [DataMember(Name = "lowCriticalityMeasurementTitle")]
        public string LowCriticalityMeasurementTitle { get; private set; }

        [DataMember(Name = "highCriticalityMeasurementTitle")]
        public string HighCriticalityMeasurementTitle { get; private set; }

        [DataMember(Name = "mediumCriticalityMeasurementTitle")]
        public string MediumCriticalityMeasurementTitle { get; private set; }

        [DataMember(Name = "headerImage")]
        public string HeaderImage { get; private set; }

        [DataMember(Name = "header")]
        public string Header { get; private set; }

        [DataMember(Name = "subheader")]
        public string Subheader { get; private set; }

        [DataMember(Name = "tooltipText")]
        public string TooltipText { get; private set; }

        [DataMember(Name = "systemStatusTitle")]
        public string SystemStatusTitle { get; private set; }

        [DataMember(Name = "hideDetailsButtonTitle")]
        public string HideDetailsButtonTitle { get; private set; }

        [DataMember(Name = "hideDetailsButtonImage")]
        public string HideDetailsButtonImagePath { get; private set; }

        [DataMember(Name = "viewDetailsButtonTitle")]
        public string ViewDetailsButtonTitle { get; private set; }

        [DataMember(Name = "viewDetailsButtonImage")]
        public string ViewDetailsButtonImagePath { get; private set; }

        [DataMember(Name = "fixItemsSafelyButtonTitle")]
        public string FixItemsSafelyButtonTitle { get; private set; }

        [DataMember(Name = "excellentEmotionImage")]
        public string ExcellentEmotionImagePath { get; private set; }

        [DataMember(Name = "excellentPointImage")]
        public string ExcellentPointImagePath { get; private set; }

        [DataMember(Name = "mediumPointImage")]
        public string MediumPointImagePath { get; private set; }

        [DataMember(Name = "mediumEmotionImage")]
        public string MediumEmotionImagePath { get; private set; }

        [DataMember(Name = "seriousPointImage")]
        public string SeriousPointImagePath { get; private set; }

        [DataMember(Name = "seriousEmotionImage")]
        public string SeriousEmotionImagePath { get; private set; }

        /// <summary>
        /// This is the word that follows a count above one. FindFixResultUpdateInfo puts the number
        /// in front, so a count of 3 gives "3 " followed by this text.
        /// </summary>
        [DataMember(Name = "tabItemsText")]
        public string TabItemsText { get; private set; }

        /// <summary>
        /// This text is used for a count of zero, with no number in front, in both the numbered and
        /// text-only phrases.
        /// </summary>
        [DataMember(Name = "tabNoItemsText")]
        public string TabNoItemsText { get; private set; }

        /// <summary>
        /// This text is used alone for a count of one, without a number prefix, so the resource
        /// itself must carry the singular wording.
        /// </summary>
        [DataMember(Name = "tabOneItemText")]
        public string TabOneItemText { get; private set; }

        [DataMember(Name = "cleaningTabArrowImage")]
        public string CleaningTabArrowImage { get; private set; }

        [DataMember(Name = "cleaningTabItemsSizeText")]
        public string CleaningTabItemsSizeText { get; private set; }

        [DataMember(Name = "cleaningTabDisplayImage")]
        public string CleaningTabDisplayImagePath { get; private set; }

        [DataMember(Name = "cleaningTabDisplayImageFrontText")]
        public string CleaningTabDisplayImageFrontText { get; private set; }

        [DataMember(Name = "cleaningTabHeader")]
        public string CleaningTabHeader { get; private set; }

        [DataMember(Name = "cleaningTabAdvice")]
        public string CleaningTabAdvice { get; private set; }

        [DataMember(Name = "cleaningTabAdviceItemOne")]
        public string CleaningTabAdviceItemOne { get; private set; }

        [DataMember(Name = "cleaningTabAdviceItemTwo")]
        public string CleaningTabAdviceItemTwo { get; private set; }

        [DataMember(Name = "cleaningTabAdviceItemThree")]
        public string CleaningTabAdviceItemThree { get; private set; }

        [DataMember(Name = "securityTabHeader")]
        public string SecurityTabHeader { get; private set; }

        [DataMember(Name = "securityTabOnlineProtectionText")]
        public string SecurityTabOnlineProtectionText { get; private set; }

        [DataMember(Name = "securityTabInternetSecurityText")]
        public string SecurityTabInternetSecurityText { get; private set; }

        [DataMember(Name = "securityTabAntiTheftText")]
        public string SecurityTabAntiTheftText { get; private set; }

        [DataMember(Name = "securityTabActivateLink")]
        public string SecurityTabActivateLink { get; private set; }

        [DataMember(Name = "securityTabActivated")]
        public string SecurityTabActivated { get; private set; }

        [DataMember(Name = "securityTabInternetSecurityDescription")]
        public string SecurityTabInternetSecurityDescription { get; private set; }

        [DataMember(Name = "securityTabAntiTheftDescription")]
        public string SecurityTabAntiTheftDescription { get; private set; }

        [DataMember(Name = "performanceTabHeader")]
        public string PerformanceTabHeader { get; private set; }

        [DataMember(Name = "performanceTabViewAndManage")]
        public string PerformanceTabViewAndManage { get; private set; }

        [DataMember(Name = "performanceTabGoToUpdateTracker")]
        public string PerformanceTabGoToUpdateTracker { get; private set; }

        [DataMember(Name = "showActivationDetails")]
        public string ShowActivationDetails { get; private set; }

        [DataMember(Name = "hideActivationDetails")]
        public string HideActivationDetails { get; private set; }

        [DataMember(Name = "demoVersionLimit")]
        public string DemoVersionLimit { get; private set; }

        [DataMember(Name = "systemStatusNotChanged")]
        public string SystemStatusNotChanged { get; private set; }

        [DataMember(Name = "activationReason")]
        public string ActivationReason { get; private set; }

        [DataMember(Name = "activationAction")]
        public string ActivationAction { get; private set; }

        [DataMember(Name = "instantActivationButton")]
        public string InstantActivationButton { get; private set; }

        [DataMember(Name = "haveLicenseLink")]
        public string HaveLicenseLink { get; private set; }

        [DataMember(Name = "activateTo")]
        public string ActivateTo { get; private set; }

        [DataMember(Name = "fix")]
        public string Fix { get; private set; }

        [DataMember(Name = "remainingItems")]
        public string RemainingItems { get; private set; }

        [DataMember(Name = "activationReasonTwo")]
        public string ActivationReasonTwo { get; private set; }

        [DataMember(Name = "activationReasonThree")]
        public string ActivationReasonThree { get; private set; }

        [DataMember(Name = "recommendedBy")]
        public string RecommendedBy { get; private set; }

        [DataMember(Name = "applSupport")]
        public string ApplSupport { get; private set; }

        [DataMember(Name = "supportTeamImage")]
        public string SupportTeamImagePath { get; private set; }

        /// <summary>
        /// This is the only image member whose serialized name keeps the Path suffix
        /// (cleaningImagePath). The other image keys end in Image.
        /// </summary>
        [DataMember(Name = "cleaningImagePath")]
        public string CleaningImagePath { get; private set; }

        [DataMember(Name = "seriousExclamationMarkImage")]
        public string SeriousExclamationMarkImagePath { get; private set; }

        [DataMember(Name = "seriousTooltipImage")]
        public string SeriousTooltipImagePath { get; private set; }

        [DataMember(Name = "internetSecurityImage")]
        public string InternetSecurityImagePath { get; private set; }

        [DataMember(Name = "antiTheftImage")]
        public string AntiTheftImagePath { get; private set; }

        [DataMember(Name = "securityTabOfflineProtectionText")]
        public string SecurityTabOfflineProtectionText { get; private set; }

        [DataMember(Name = "finish")]
        public string Finish { get; private set; }

        [DataMember(Name = "tipFromExperts")]
        public string TipFromExperts { get; private set; }

        /// <summary>
        /// A new string needs a property here with a DataMember attribute and an assignment in the
        /// constructor. Under a DataContract, a property without DataMember is left out of the
        /// serialized data.
        /// </summary>
        [DataMember(Name = "scanYourMac")]
        public string ScanYourMac { get; private set; }
    }
}
