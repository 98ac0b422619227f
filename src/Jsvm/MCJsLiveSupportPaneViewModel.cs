/*
 * The Live Support pane owns three fixed tabs, About, Help and Contact, and starts on About. The
 * current tab changes through JavaScript selectTab or through SelectContactTab and SelectAboutTab.
 * Each change goes through the CurrentTab setter, which ignores no-op assignments. On a real
 * change the setter raises the .NET CurrentTabChanged and then the JavaScript onCurrentTabChanged
 * with the old and new tabs. The visibility and opened state come from the base pane. A refresh
 * reaches only the current tab.
 */
using System;
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsLiveSupportPaneViewModel")]
    sealed class MCJsLiveSupportPaneViewModel : MCJsPaneViewModel
    {
        readonly MCJsLiveSupportPaneAboutTabViewModel _aboutTab;
        readonly MCJsLiveSupportPaneHelpTabViewModel _helpTab;
        readonly MCJsLiveSupportPaneContactTabViewModel _contactTab;
        MCJsLiveSupportPaneTabViewModel _currentTab;

        [JsEvent("onCurrentTabChanged")]
        [Connect("onCurrentTabChanged")]
        CNJsEvent<CNJsChangedEventArgs<MCJsLiveSupportPaneTabViewModel>> Js_OnCurrentTabChanged {
            get { return GetOrCreateEvent(ref _onCurrentTabChanged); }
        }
        CNJsEvent<CNJsChangedEventArgs<MCJsLiveSupportPaneTabViewModel>> _onCurrentTabChanged;

        public MCJsLiveSupportPaneViewModel(MCJsApplication app) : base(app)
        {
            // Each tab receives this pane as its parent while the constructor runs. The base
            // constructor has already stored App, so tabs can reach it through Parent.
            _aboutTab = new MCJsLiveSupportPaneAboutTabViewModel(this);
            _helpTab = new MCJsLiveSupportPaneHelpTabViewModel(this);
            _contactTab = new MCJsLiveSupportPaneContactTabViewModel(this);
            // Starting on a non-null tab matters, because NotifyCurrentTabChanged reads oldTab.Id
            // on the first change.
            _currentTab = _aboutTab;
        }

        [JsMethod("title")]
        NSString Js_GetTitle()
        {
            return (NSString)Title;
        }

        [JsMethod("currentTab")]
        MCJsLiveSupportPaneTabViewModel Js_GetCurrentTab()
        {
            return CurrentTab;
        }

        [JsMethod("getTabs", ReturnType = typeof(MCJsLiveSupportPaneTabViewModel[]))]
        NSArray Js_GetTabs()
        {
            // Tabs are always returned in the order About, Help, Contact.
            return NSArray.FromNSObjects(_aboutTab, _helpTab, _contactTab);
        }

        [JsMethod("selectTab:", ReturnType = typeof(bool))]
        NSNumber Js_SelectTab([JsParameter("tab", typeof(MCJsLiveSupportPaneTabViewModel))] NSObject tabObj)
        {
            // Returns false for null or a non-tab object. Returns true with no events if the tab
            // is already current. Returns false for a tab this pane does not own, such as one from
            // another pane instance. Only a real change is logged and assigned.
            var tab = tabObj as MCJsLiveSupportPaneTabViewModel;
            if (tab == null) {
                return CNConsts.False;
            }
            if (tab == CurrentTab) {
                return CNConsts.True;
            }
            if (tab != _aboutTab && tab != _helpTab && tab != _contactTab) {
                return CNConsts.False;
            }
            GUILogger.JsCall(string.Format("selectTab: {0}", tab.Id));
            CurrentTab = tab;
            return CNConsts.True;
        }

        void NotifyCurrentTabChanged(MCJsLiveSupportPaneTabViewModel oldTab, MCJsLiveSupportPaneTabViewModel newTab)
        {
            GUILogger.JsEvent(string.Format("_onCurrentTabChanged: old = {0}, new = {1}", oldTab.Id, newTab.Id));
            _onCurrentTabChanged.RaiseChanged(oldTab, newTab);
        }

        public event EventHandler<EventArgs> CurrentTabChanged;

        public MCJsLiveSupportPaneTabViewModel CurrentTab {
            get { return _currentTab; }
            private set {
                // This reference check stops duplicate events when the same tab is selected again.
                if (_currentTab == value) {
                    return;
                }
                var old = _currentTab;
                _currentTab = value;
                // .NET subscribers are notified before the JavaScript event is raised.
                EventArgs.Empty.Raise(this, ref CurrentTabChanged);
                NotifyCurrentTabChanged(old, _currentTab);
            }
        }

        public MCJsLiveSupportPaneAboutTabViewModel AboutTab {
            get { return _aboutTab; }
        }

        public MCJsLiveSupportPaneHelpTabViewModel HelpTab {
            get { return _helpTab; }
        }

        public MCJsLiveSupportPaneContactTabViewModel ContactTab {
            get { return _contactTab; }
        }

        public string Title {
            get { return Resources.ApplicationResources.LiveSupportTitle; }
        }

        public void SelectContactTab()
        {
            CurrentTab = _contactTab;
        }

        public void SelectAboutTab()
        {
            CurrentTab = _aboutTab;
        }

        protected override void UpdateImpl()
        {
            // Only the current tab gets Update; the other tabs are not refreshed here.
            _currentTab.Update();
        }
    }
}
