/*
 * Drives the footer's Live Support button and static footer text for the JavaScript UI. The
 * constructor subscribes to the application's menu-selection change and to the live support pane's
 * opened-state toggle. Both of these raise onSupportButtonChanged, which carries no data, so
 * JavaScript must call back supportButtonText, supportButtonArrow and isSupportButtonEnabled to
 * redraw. All three read the selected menu item and the pane's IsOpened flag. On the FindFix item
 * they force the button into its disabled "show" state.
 */
using System.Runtime.Serialization;
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsFooterViewModel")]
    sealed class MCJsFooterViewModel : CNJsObject
    {
        readonly MCJsApplication _app;
        readonly MCJsLiveSupportPaneViewModel _liveSupport;
        readonly FooterInfo _footerInfo;

        [JsEvent("onSupportButtonChanged")]
        [Connect("onSupportButtonChanged")]
        CNJsEvent<CNJsEventArgs> Js_OnSupportButtonChanged {
            get { return GetOrCreateEvent(ref _onSupportButtonChanged); }
        }
        /// <summary>
        /// The event object is created lazily by GetOrCreateEvent when JavaScript first accesses
        /// the event property.
        /// </summary>
        CNJsEvent<CNJsEventArgs> _onSupportButtonChanged;

        public MCJsFooterViewModel(MCJsApplication app, MCJsLiveSupportPaneViewModel liveSupport)
        {
            Check.ArgumentNotNull(app, "app");
            Check.ArgumentNotNull(liveSupport, "liveSupport");
            _app = app;
            _liveSupport = liveSupport;
            _footerInfo = new FooterInfo();
            _app.SelectedMenuItemChanged += ((sender, e) => UpdateSupportButton());
            _liveSupport.OpenedStateToggled += ((sender, e) => UpdateSupportButton());
        }

        public MCJsApplication App {
            get { return _app; }
        }

        void UpdateSupportButton()
        {
            // Only signals that something changed; the button's state is pulled through the getter
            // methods.
            _onSupportButtonChanged.Raise();
        }

        [JsMethod("openActivationLink")]
        MCJsFooterViewModel Js_OpenActivationLink()
        {
            GUILogger.JsCall("openActivationLink");
            ApplicationHelper.OpenActivationLink(App, null);
            return this;
        }

        [JsMethod("toggleLiveSupport")]
        MCJsFooterViewModel Js_ToggleLiveSupport()
        {
            GUILogger.JsCall("toggleLiveSupport");
            // The new value is the inverse of IsVisible rather than of IsOpened. The IsOpened
            // setter also sets IsVisible and raises OpenedStateToggled, which re-enters
            // UpdateSupportButton. For example, a visible pane gets IsOpened = false, becomes
            // hidden, and the footer is told to refresh.
            _liveSupport.IsOpened = !_liveSupport.IsVisible;
            return this;
        }

        [JsMethod("supportButtonText")]
        NSString Js_GetSupportButtonText()
        {
            // On the FindFix item the text always reads "show", whatever the pane state,
            // consistent with the button being disabled there.
            if (_app.SelectedMenuItem.Id == MenuItemId.FindFix) {
                return (NSString)Resources.FooterResources.ShowLiveSupport;
            }

            return (NSString)(_liveSupport.IsOpened ? Resources.FooterResources.HideLiveSupport : Resources.FooterResources.ShowLiveSupport);
        }

        [JsMethod("supportButtonArrow")]
        NSString Js_GetSupportButtonArrow()
        {
            if (_app.SelectedMenuItem.Id == MenuItemId.FindFix) {
                return (NSString)Resources.FooterResources.RightArrow;
            }

            // Shows LeftArrow while the pane is opened and RightArrow otherwise, mirroring the
            // text choice above.
            return (NSString)(_liveSupport.IsOpened ? Resources.FooterResources.LeftArrow : Resources.FooterResources.RightArrow);
        }

        [JsMethod("isSupportButtonEnabled", ReturnType = typeof(bool))]
        NSNumber Js_IsSupportButtonEnabled()
        {
            return CNConsts.NumberFromBool(_app.SelectedMenuItem.Id != MenuItemId.FindFix);
        }

        [JsMethod("getFooterInfo")]
        NSString Js_GetFooterInfo()
        {
            // Serializes the FooterInfo built in the constructor, so the strings reflect the
            // resource values at construction time.
            return (NSString)JsonHelper.MakeJson(_footerInfo);
        }
    }

    /// <summary>
    /// The DataMember names below become the JSON keys that JavaScript reads.
    /// </summary>
    [JsDataClass(null)]
    [DataContract(Name = "FooterInfo")]
    sealed class FooterInfo
    {
        /// <summary>
        /// Copies the current resource strings once; later changes to FooterResources do not reach
        /// this instance.
        /// </summary>
        public FooterInfo()
        {
            InstantActivation = Resources.FooterResources.InstantActivation;
            LearnMore = Resources.FooterResources.LearnMore;
        }

        [DataMember(Name = "instantActivation")]
        public string InstantActivation { get; private set; }

        [DataMember(Name = "learnMore")]
        public string LearnMore { get; private set; }
    }
}
