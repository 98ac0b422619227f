/*
 * Exposes to scripts, under the name JsEnvironment, the application object and whether the page
 * should include minified or plain script files.
 */
using MonoMac.Foundation;
using Util;
using Util.Diagnostics;
using Util.IO;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsEnvironment")]
    public sealed class MCJsEnvironment : CNJsEnvironmentBase
    {
        readonly MCJsApplication _app;

        public MCJsEnvironment(MCJsApplication app)
        {
            Check.ArgumentNotNull(app, "app");

            _app = app;
        }

        [JsMethod("app")]
        MCJsApplication Js_GetApp()
        {
            return _app;
        }

        [ExternalField("IsMinJsRequired", Description = "Specifies which .js or .min.js file to include into index.html")]
        static bool _isMinJsRequired = true;

        /// <summary>
        /// A false setting stands only if app.js exists in the HTML GUI folder. If the file is
        /// missing, the static field is set back to true, so every later call in the process
        /// reports true. An exception during the check leaves the setting unchanged. Only the first
        /// such exception is logged, counted by _logCnt_Js_IsMinJsRequired.
        /// </summary>
        [JsMethod("isMinJsRequired", ReturnType = typeof(bool))]
        NSNumber Js_IsMinJsRequired()
        {
            if (!_isMinJsRequired)
            {
                try
                {
                    MacCleaner2Application app = MacCleaner2Application.SharedApplication;
                    string guiDir = app.GetHtmlGuiPath();
                    string appJs = System.IO.Path.Combine(guiDir, "app.js");
                    if (!System.IO.File.Exists(appJs))
                    {
                        Log.Warn("isMinJsRequired setting to false because file does not exist: " + appJs);
                        _isMinJsRequired = true;
                    }
                }
                catch (System.Exception ex)
                {
                    if (_logCnt_Js_IsMinJsRequired == 0)
                    {
                        _logCnt_Js_IsMinJsRequired++;
                        Log.Error("Js_IsMinJsRequired: " + ex.Message + "Stack: " + ex.StackTrace);
                    }
                }
            }

            return CNConsts.NumberFromBool(_isMinJsRequired);
        }

        static int _logCnt_Js_IsMinJsRequired = 0;
    }
}
