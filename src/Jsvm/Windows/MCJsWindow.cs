/*
 * Base for script-facing secondary windows: it tracks whether the window is open, raises
 * onWindowStateToggled on every state change and informs the optional notification callback after
 * Open and Close. Subclasses hook WindowWillOpen and WindowWillClose, which run before the state
 * flips, and supply InitialInfo, which getInitialInfo serializes to JSON for the script.
 */
using MonoMac.Foundation;
using System;
using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;
using Util.Statistics;

namespace MacCleaner2.Jsvm.Windows
{
    [JsClass("JsWindow")]
    public abstract class MCJsWindow : CNJsObject
    {
        #region Constructors

        /// <summary>
        /// app is required; notificationCallback may be null and is checked before each call. The
        /// script name of the window type is computed once here and returned as is by windowType.
        /// </summary>
        protected MCJsWindow(MCJsApplication app, WindowType type, Action<WindowType, bool> notificationCallback)
        {
            Check.ArgumentNotNull(app, "app");
            
            _app = app;

            _notificationCallback = notificationCallback;

            _type = type;
            _nsType = (NSString)EnumHelper.GetJsRepresentationOf(type);
        }

        #endregion

        #region Public Properties

        public MCJsApplication App
        {
            get
            {
                return _app;
            }
        }

        public WindowType Type
        {
            get
            {
                return _type;
            }
        }

        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            // Setting the same value again only logs a warning; the event is still raised, so
            // listeners can receive repeated true or false notifications.
            private set
            {
                if (_isOpened == value)
                    GUILogger.Warn(string.Format("Window is already in [IsOpen: {0}] state.", value));

                _isOpened = value;

                GUILogger.JsEvent(string.Format("_onWindowStateToggled: {0}", _isOpened));
				_onWindowStateToggled.Raise(CNConsts.NumberFromBool(_isOpened));
            }
        }

        /// <summary>
        /// The base returns null, so a subclass that does not override it passes null to
        /// JsonHelper.MakeJson.
        /// </summary>
        protected virtual object InitialInfo
        {
            get { return null; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Unlike Close, Open has no guard: calling it twice runs the hook, raises the event and
        /// notifies the callback a second time.
        /// </summary>
        public void Open()
        {
            WindowWillOpen();

            IsOpened = true;
            App.StatisticsHelper.OnSecondaryWindowShown(EventParameter.Window_Activation.ToString());
            GUILogger.Info(string.Format("{0} window is opened", _type));

			if (_notificationCallback != null)
				_notificationCallback(_type, _isOpened);
        }

        public void Close()
        {
            // Close on a window that is not open does nothing, which lets callers such as a
            // disconnect handler call it without checking first.
            if (_isOpened)
            {
                WindowWillClose();

                IsOpened = false;                
                App.StatisticsHelper.OnSecondaryWindowHidden(EventParameter.Window_Activation.ToString());
                GUILogger.Info(string.Format("{0} window is closed", _type));
                
                if (_notificationCallback != null)
                    _notificationCallback(_type, _isOpened);
            }
        }

        protected virtual void WindowWillOpen()
        {
        }

        protected virtual void WindowWillClose()
        {
        }

        #endregion

        #region Js Events

        [JsEvent("onWindowStateToggled", ArgType = typeof(Boolean))]
        [Connect("onWindowStateToggled")]
        CNJsEvent<NSNumber> Js_OnWindowStateToggled
        {
            get
            {
                return GetOrCreateEvent(ref _onWindowStateToggled);
            }
        }

        #endregion

        #region Js Methods

        /// <summary>
        /// Reports the stored open flag to the script as an NSNumber boolean.
        /// </summary>
        [JsMethod("isOpened", ReturnType = typeof(Boolean))]
        NSNumber Js_IsOpened()
        {
            return NSNumber.FromBoolean(_isOpened);
        }

        [JsMethod("windowType")]
        NSString Js_GetWindowType()
        {
            return _nsType;
        }

        [JsMethod("getInitialInfo")]
        NSString Js_GetInitialInfo()
        {
            return (NSString)JsonHelper.MakeJson(InitialInfo);
        }
        
        [JsMethod("close")]
        MCJsWindow Js_Close()
        {
            Close();

            return this;
        }

        #endregion

        #region Fields

        readonly WindowType _type;
        readonly NSString _nsType;
        readonly MCJsApplication _app;
        readonly Action<WindowType, bool> _notificationCallback;

        bool _isOpened;
        
        CNJsEvent<NSNumber> _onWindowStateToggled;

        #endregion
    }
}
