/*
 * Base class for screen view models exposed to the script. Each instance is tied to a view-model
 * switcher, from which it takes the application, and to a non-Unknown type that also supplies its
 * script id. Subclasses provide data by overriding InitialInfo, GetUpdateInfo and
 * GetIntroButtonLabel. The script either pulls that data as JSON through the JS methods or
 * receives it through onUpdated when Update runs on an enabled view. By default, the main-button
 * label, enabled state and action, and the intro switch, all delegate to the switcher with this
 * view model as the argument.
 */
using System;
using System.Threading.Tasks;
using MonoMac;
using MonoMac.Foundation;
using Util;
using Util.Diagnostics;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using Util.MonoMac.Foundation;

namespace MacCleaner2.Jsvm
{
    //--------------------------------------------------------------------//
    [JsClass("JsViewModel")]
    public abstract class MCJsViewModel : CNJsObject
    {
        //-----------------------------//
        #region vars 
        private readonly ViewModelSwitcher _switcher;
        private readonly ViewModelType _type;
        /// <summary>
        /// Starts as true in the constructor; while it is false, Update sends nothing to the
        /// script.
        /// </summary>
        private bool _isEnabled;

        private readonly NSString _nsId;

        private readonly MCJsApplication _app;
        #endregion

        //-----------------------------//
        #region event declarations

        //*******************************************************************
        //  onUpdated
        //-------------------------------------------------------------------
        private CNJsEvent<NSString> _onUpdated;
        [JsEvent("onUpdated"), Connect("onUpdated")]
        CNJsEvent<NSString> Js_OnUpdated
        {
            get { return GetOrCreateEvent(ref _onUpdated); }
        }
        #endregion

        //-----------------------------//
        protected MCJsViewModel(ViewModelSwitcher switcher, ViewModelType type)
        {
            Check.ArgumentNotNull(switcher, "switcher");
            // Unknown is rejected because the type's JS representation becomes the script-visible
            // id.
            Check.Argument(type, "type", t => t != ViewModelType.Unknown);

            _switcher = switcher;
            _type = type;
            _nsId = (NSString)(EnumHelper.GetJsRepresentationOf(type));

            // Read once here, so App keeps returning this value even if the switcher's App later
            // changes.
            _app = _switcher.App;

            GUILogger.Debug(string.Format("View created: {0}", this._type));
            // Set on the field rather than through IsEnabled, so OnEnabled is not called from the
            // base constructor, before any subclass constructor body has run.
            _isEnabled = true;
            GUILogger.Info(string.Format("View enabled: {0}", this._type));
        }

        //-----------------------------//
        // public (read-write) properties
        #region public properties

        /// <summary>
        /// Признак того, что вид работоспособен.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Assigning the current value again does nothing, so logging and OnEnabled run
                // only on a real change.
                if (_isEnabled == value) return;
                _isEnabled = value;

                if (_isEnabled) GUILogger.Info(string.Format("View enabled: {0}", this._type));
                else GUILogger.Debug(string.Format("View disabled: {0}", this._type));

                // OnEnabled runs only on the change from false to true; disabling has no hook.
                if (_isEnabled) OnEnabled();
            }
        }
        #endregion

        //-----------------------------//
        // public (read-only) properties
        #region public (read-only) properties

        /// <summary>
        /// Возвращает коммутатор видов.
        /// </summary>
        public ViewModelSwitcher Switcher
        {
            get { return _switcher; }
        }

        /// <summary>
        /// Ссылка на приложение.
        /// </summary>
        public MCJsApplication App
        {
            get { return _app; }
        }

        public ViewModelType Type
        {
            get { return _type; }
        }
        #endregion

        //-----------------------------//
        // public (instance) methods

        /// <summary>
        /// Обновление вида.
        /// </summary>
        public void Update()
        {
            // A disabled view skips the push entirely, but the script can still pull data through
            // getUpdateInfo.
            if (!IsEnabled) return;
            RaiseUpdated();
        }

        /// <summary>
        /// Вызывается, когда вид становится работоспособным. По умолчанию ничего не делает.
        /// </summary>
        protected virtual void OnEnabled()
        {
        }

        /// <summary>
        /// Read by getInitialInfo and turned into JSON; subclasses override it to supply start-up
        /// data.
        /// </summary>
        protected virtual object InitialInfo // Start-up
        {
            get { return null; }
        }

        public virtual String GetMainButtonLabel()
        {
            return Switcher.GetMainButtonLabel(this);
        }

        public virtual Boolean IsMainButtonEnabled
        {
            get { return Switcher.IsMainButtonEnabled(this); }
        }

        protected virtual Task<bool> PerformMainButtonActionAsync()
        {
            return Switcher.PerformMainButtonActionAsync(this);
        }

        /// <summary>
        /// Получает информацию для скрипта вида.
        /// </summary>
        protected virtual object GetUpdateInfo()
        {
            // Shared by the push path in RaiseUpdated and the pull path in getUpdateInfo, so both
            // deliver the same data.
            return null;
        }

        protected virtual NSString GetIntroButtonLabel()
        {
            return null;
        }

        protected virtual void PerformIntroSwitching()
        {
            Switcher.SwitchToMainView();
        }
        //-----------------------------//
        #region protected (instance) methods

        //*******************************************************************
        //  RaiseUpdated
        //-------------------------------------------------------------------
        protected void RaiseUpdated()
        {
            // Builds the payload each time the event is raised, so the script receives current
            // data. Unlike Update, this method does not check IsEnabled.
            object info = GetUpdateInfo();
            String json = JsonHelper.MakeJson(info);
            _onUpdated.Raise((NSString)json);
        }
        #endregion

        //-------------------------/JS METHODS/------------------------//

        [JsMethod("id")]
        private NSString Js_GetId()
        {
            return _nsId;
        }

        [JsMethod("isEnabled")]
        private NSNumber Js_IsEnabled()
        {
            return CNConsts.NumberFromBool(_isEnabled);
        }

        [JsMethod("getInitialInfo")]
        private NSString Js_GetInitialInfo()
        {
            // Serialized on each call, so the result reflects InitialInfo at the moment the script
            // asks.
            return (NSString)JsonHelper.MakeJson(InitialInfo);
        }

        [JsMethod("getUpdateInfo")]
        private NSString Js_GetUpdateInfo()
        {
            return (NSString)JsonHelper.MakeJson(GetUpdateInfo());
        }

        [JsMethod("getButtonText")]
        private NSString Js_GetIntroButtonText()
        {
            return GetIntroButtonLabel();
        }

        [JsMethod("openHelpLink")]
        private MCJsViewModel Js_OpenHelpLink()
        {
            GUILogger.JsCall("openHelpLink");
            ApplicationHelper.OpenHelpLink(App);
            // Returns this so the script can chain further calls on the same view model.
            return this;
        }

        [JsMethod("showMainView")]
        private MCJsViewModel Js_SwitchToMainView()
        {
            GUILogger.JsCall("showMainView");
            PerformIntroSwitching();
            return this;
        }

        [JsMethod("getMainButtonLabel")]
        private NSString Js_GetMainButtonLabel()
        {
            return (NSString)GetMainButtonLabel();
        }

        [JsMethod("isMainButtonEnabled", ReturnType = typeof(bool))]
        private NSNumber Js_IsMainButtonEnabled()
        {
            return NSNumber.FromBoolean(IsMainButtonEnabled);
        }

        [JsMethod("performMainButtonAction:")]
        private async void Js_HandleMainButtonClicked([JsParameter("callback(result)", typeof(Action<bool>))] NSObject obj)
        {
            // Turns the script's callback object into a delegate; if that yields null, the action
            // is not started.
            Action<NSNumber> handler = MakeAction<NSNumber>(obj);
            if (handler == null) return;

            try
            {
                // Because the method is async void, the JS call returns at once, and the result
                // reaches the script only through the callback.
                bool result = await PerformMainButtonActionAsync();

                handler((NSNumber)result);
            }
            catch (Exception ex)
            {
                GUILogger.Error(string.Format("Error ocured while performing main btn action. View-model type: {0}.", this.Type), ex);
                // Any exception from the action is logged and reported to the script as false.
                // This way the callback runs in both outcomes and no exception escapes this async
                // void method.
                handler((NSNumber)false);
            }
        }
        //---------------------------------------//
    }
    //--------------------------------------------------------------------//

}
