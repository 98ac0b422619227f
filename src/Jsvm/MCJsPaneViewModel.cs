/*
 * Base pane state shared with JavaScript: an opened flag and a visible flag, both true at start.
 * Setting IsOpened always stores the value, logs it, copies it into IsVisible and then raises
 * OpenedStateToggled, even when the value is unchanged. IsVisible acts only on a real change. It
 * raises the JavaScript onVisibilityToggled event with the new bool, then the .NET
 * VisibilityToggled event, and refreshes through UpdateImpl when the pane becomes visible. Update
 * is the public refresh and does nothing while the pane is hidden.
 */
using System;
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsPaneViewModel")]
    abstract class MCJsPaneViewModel : CNJsObject
    {
        readonly MCJsApplication _app;
        bool _isVisible;
        bool _isOpened;

        [JsEvent("onVisibilityToggled", ArgType = typeof(bool))]
        [Connect("onVisibilityToggled")]
        CNJsEvent<NSNumber> Js_OnVisibilityToggled {
            get { return GetOrCreateEvent(ref _onVisibilityToggled); }
        }
        CNJsEvent<NSNumber> _onVisibilityToggled;

        [JsMethod("isVisible", ReturnType = typeof(bool))]
        NSNumber Js_IsVisible()
        {
            return CNConsts.NumberFromBool(_isVisible);
        }

        protected MCJsPaneViewModel(MCJsApplication app)
        {
            Check.ArgumentNotNull(app, "app");
            _app = app;
            _isVisible = true;
            _isOpened = true;
        }

        public event EventHandler<EventArgs> OpenedStateToggled;
        public event EventHandler<EventArgs> VisibilityToggled;

        public MCJsApplication App {
            get { return _app; }
        }

        public void Update()
        {
            // A hidden pane skips the refresh; it catches up in the IsVisible setter when it
            // becomes visible again.
            if (_isVisible) {
                UpdateImpl();
            }
        }

        public bool IsOpened
        {
            get { return _isOpened; }
            set
            {
                _isOpened = value;
                GUILogger.Info(string.Format("Live Support IsOpened: {0}", _isOpened));
                // Visibility events and any refresh run before OpenedStateToggled, so its
                // listeners already see the new visibility.
                IsVisible = value;
                // Raised on every assignment, even a repeated value, unlike the IsVisible path.
                EventArgs.Empty.Raise(this, ref OpenedStateToggled);
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                GUILogger.JsEvent(string.Format("_onVisibilityToggled: {0}", _isVisible));
                _onVisibilityToggled.Raise(CNConsts.NumberFromBool(_isVisible));
                EventArgs.Empty.Raise(this, ref VisibilityToggled);
                if (_isVisible) {
                    UpdateImpl();
                }
            }
        }

        /// <summary>
        /// The default does nothing; the live support pane overrides it to update its current tab.
        /// </summary>
        protected virtual void UpdateImpl()
        {
        }
    }
}
