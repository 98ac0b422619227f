/*
 * Base for the tabs of the live support pane. It holds the owning pane, the tab id, the title and
 * the image path, and exposes id, title and image path to JavaScript through getter methods. The
 * id's JavaScript string is computed once at construction. Update raises onUpdated so the
 * JavaScript side can re-query a tab's content, such as the About tab's getUpdateInfo.
 */
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsLiveSupportPaneTabViewModel")]
    abstract class MCJsLiveSupportPaneTabViewModel : CNJsObject
    {
        readonly string _title;
        readonly string _imagePath;
        readonly NSString _nsId;
        readonly LiveSupportTabId _id;
        readonly MCJsLiveSupportPaneViewModel _parent;

        [JsEvent("onUpdated")]
        [Connect("onUpdated")]
        CNJsEvent<CNJsEventArgs> Js_OnUpdated {
            get { return GetOrCreateEvent(ref _onUpdated); }
        }
        CNJsEvent<CNJsEventArgs> _onUpdated;

        protected MCJsLiveSupportPaneTabViewModel(MCJsLiveSupportPaneViewModel parent, LiveSupportTabId id, string title, string imagePath)
        {
            Check.ArgumentNotNull(parent, "parent");
            Check.ArgumentNotNull(title, "title");
            Check.ArgumentNotNull(imagePath, "imagePath");
            _id = id;
            _parent = parent;
            _title = title;
            _imagePath = imagePath;
            // The converted id is cached, so every id() call returns the same NSString without
            // converting again.
            _nsId = (NSString)EnumHelper.GetJsRepresentationOf(id);
        }

        [JsMethod("id")]
        NSString Js_GetId()
        {
            return _nsId;
        }

        [JsMethod("title")]
        NSString Js_GetTitle()
        {
            return (NSString)_title;
        }

        [JsMethod("imagePath")]
        NSString Js_GetImagePath()
        {
            return (NSString)_imagePath;
        }

        /// <summary>
        /// Protected so that derived tabs can reach the application, for example the selected menu
        /// item, through their pane.
        /// </summary>
        protected MCJsLiveSupportPaneViewModel Parent {
            get { return _parent; }
        }

        public LiveSupportTabId Id {
            get { return _id; }
        }

        public string Title {
            get { return _title; }
        }

        /// <summary>
        /// The pane's UpdateImpl calls this only on its current tab.
        /// </summary>
        public virtual void Update()
        {
            _onUpdated.Raise();
        }
    }
}
