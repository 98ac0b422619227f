/*
 * Static helpers for the JavaScript view-model layer. They convert native enums to the strings or
 * Js-prefixed enums that scripts receive, add license and link shortcuts to the script application
 * object, and test service states. They also trim resource paths, detect WebKit's undefined value,
 * and log with the caller's location. Every class here is static, and GUILogger's single shared
 * flag is the only state. Most helpers are extension methods, so callers write
 * app.IsLicenseTrial() or service.IsScanning() instead of comparing states inline. The enum
 * mappers turn any value they do not list into an empty string or an Unknown member rather than
 * throwing.
 */
using System;
using System.IO;
using System.Linq;
using Util;
using MonoMac.Foundation;
using Util.IO;
using Util.Net;
using Util.MonoMac.Foundation;
using Util.Scripting.JavaScript;
using Util.Statistics;
using ApplicationFramework;
using ApplicationFramework.Licensing;
using McEngine;
using McModel.LiteModel;
using McModel.Newsletter;
using MacCleaner2.Jsvm.Windows;
using Util.Diagnostics;

namespace MacCleaner2.Jsvm
{
    static class EnumHelper
    {
        /// <summary>
        /// Lowercases only the first character and keeps the rest, so "FindFixStart" becomes
        /// "findFixStart". The name must have at least one character, because the first one is read
        /// by index.
        /// </summary>
        static string FirstCharToLowercase(string name)
        {
            Check.ArgumentNotNull(name, "name");
            return char.ToLower(name[0]) + name.Substring(1);
        }

        /// <summary>
        /// The struct constraint admits any value type, so the enum check has to happen at run
        /// time, and a non-enum struct gets an ArgumentException. The result is the member name in
        /// camel case. A value with no named member turns into its digits, which have no letter to
        /// lower.
        /// </summary>
        public static string GetJsRepresentationOf<TEnum>(TEnum name) where TEnum: struct
        {
            Type type = typeof(TEnum);
            if (!type.IsEnum)
            {
                throw new ArgumentException("TEnum is not an Enum type");
            }

            return FirstCharToLowercase(name.ToString());
        }

#pragma warning disable 612
        /// <summary>
        /// Spells out each of the three check states for scripts. Any other value becomes an empty
        /// string rather than an exception.
        /// </summary>
        public static string GetJsRepresentation(this CheckState @this)
        {
            switch (@this)
            {
            case CheckState.Unchecked:
                return "unchecked";
            case CheckState.Indeterminate:
                return "indeterminate";
            case CheckState.Checked:
                return "checked";
            default:
                return string.Empty;
            }
        }
#pragma warning restore 612

        public static string GetJsRepresentation(this ChatMessageSenderType @this)
        {
            switch (@this)
            {
            case ChatMessageSenderType.Customer:
                return "customer";
            case ChatMessageSenderType.Support:
                return "support";
            default:
                return string.Empty;
            }
        }

        public static string GetJsRepresentation(this ChatConnectionState @this)
        {
            switch (@this)
            {
            case ChatConnectionState.Unknown:
                return "unknown";
            case ChatConnectionState.Connected:
                return "connected";
            case ChatConnectionState.Failed:
                return "failed";
            default:
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps four statuses one to one. Any other LicenseStatus value, rather than failing,
        /// reports JsLicenseStatus.Unknown to scripts.
        /// </summary>
        public static JsLicenseStatus GetJsLicenseStatus(this LicenseStatus @this)
        {
            switch (@this)
            {
            case LicenseStatus.Failed:
                return JsLicenseStatus.Failed;

            case LicenseStatus.Activated:
                return JsLicenseStatus.Activated;

            case LicenseStatus.Trial:
                return JsLicenseStatus.Trial;

            case LicenseStatus.Expired:
                return JsLicenseStatus.Expired;

            default:
                return JsLicenseStatus.Unknown;
            }
        }

        public static JsInstallationState ToJsEnum(this ServiceInstallationState @this)
        {
            switch (@this)
            {
            case ServiceInstallationState.NotInstalled:
                return JsInstallationState.NotInstalled;

            case ServiceInstallationState.Installing:
                return JsInstallationState.Installing;

            case ServiceInstallationState.Finished:
                return JsInstallationState.Finished;

            default:
                return JsInstallationState.Unknown;
            }
        }

        /// <summary>
        /// Maps funnel styles by shape: the smile style goes to Smiles and the three bar variants
        /// each to their own Bars value. Anything else is Unknown.
        /// </summary>
        public static JsPluginStyle ToJsEnum(this util_AppConfig.enFunnelStyle @this)
        {
            switch (@this)
            {
            case util_AppConfig.enFunnelStyle.HealthSmile:
                return JsPluginStyle.Smiles;

            case util_AppConfig.enFunnelStyle.HealthBar:
                return JsPluginStyle.Bars;

            case util_AppConfig.enFunnelStyle.HealthBarThin:
                return JsPluginStyle.BarsThin;

            case util_AppConfig.enFunnelStyle.HealthBarThinIssue:
                return JsPluginStyle.BarsThinIssues;

            default:
                return JsPluginStyle.Unknown;
            }
        }
    }
}

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Extension shortcuts on the script application object. They read license and launch state
    /// from its MainApp, or open fixed links through OpenLinkInWebBrowser.
    /// </summary>
    static class ApplicationHelper
    {
        public static bool IsFirstLaunch(this MCJsApplication @this)
        {
            return @this.MainApp.IsFirstLaunch;
        }

        /// <summary>
        /// Unlike OpenActivationLink, this opens the antivirus purchase URL with no tracking
        /// parameters and raises no buy-now event.
        /// </summary>
        public static void OpenAntivirusActivationLink(this MCJsApplication @this)
        {
            string url = MacCleaner2Application.SharedApplication.FormatUrl_BuyAntivirus_WithAppVer();
            @this.OpenLinkInWebBrowser(url);
        }
        /// <summary>
        /// trackParams is joined on with "&amp;", so it is given as key=value pairs without a
        /// leading separator: "src=menu" turns the URL into url + "&amp;src=menu". Null or empty
        /// leaves the URL as built.
        /// </summary>
        public static void OpenActivationLink(this MCJsApplication @this, string trackParams = null)
        {
            string url = MacCleaner2Application.SharedApplication.FormatUrl_Buy_WithAppVer();
            if (!string.IsNullOrEmpty(trackParams))
            {
                url += "&" + trackParams;
            }

            @this.OpenLinkInWebBrowser(url);
            
            // The buy-now event is raised after the browser call on every invocation, whether or
            // not tracking parameters were given.
            @this._app.AppEventManager.OnBuyNowClicked();
        }

        public static void OpenTermOfUseLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.TermsOfUseLink);
        }

        public static void OpenPrivacyPolicyLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.PrivacyPolicyLink);
        }

        public static void OpenAccountLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.AccountLink);
        }

        public static void OpenRecoverLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.RecoverLink);
        }

        public static void OpenTeamLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.TeamLink);
        }

        public static void OpenHelpLink(this MCJsApplication @this)
        {
            @this.OpenLinkInWebBrowser(LinksProvider.HelpLink);
        }

        /// <summary>
        /// Each of the three license checks compares against one exact status. With Failed or any
        /// other status, all three return false.
        /// </summary>
        public static bool IsLicenseTrial(this MCJsApplication @this)
        {
            return @this.MainApp.LicenseStatus == LicenseStatus.Trial;
        }

        public static bool IsLicenseExpired(this MCJsApplication @this)
        {
            return @this.MainApp.LicenseStatus == LicenseStatus.Expired;
        }

        public static bool IsLicenseActivated(this MCJsApplication @this)
        {
            return @this.MainApp.LicenseStatus == LicenseStatus.Activated;
        }
    }
}

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Each predicate tests one exact ServiceState, so at most one of them is true for a given
    /// service.
    /// </summary>
    static class ServiceHelper
    {
        public static bool IsStateReset(this ServiceBase @this)
        {
            return @this.State == ServiceState.Reset;
        }

        public static bool IsStateCompleted(this ServiceBase @this)
        {
            return @this.State == ServiceState.Completed;
        }

        public static bool IsStateUpdating(this ServiceBase @this)
        {
            return @this.State == ServiceState.Updating;
        }
    }
}

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Scanning and cleaning share the Updating and Completed states, so each predicate pairs the
    /// state with the operation flag. That is how a finished scan is told apart from a finished
    /// clean.
    /// </summary>
    static class PluginServiceHelper
    {
        public static bool IsScanning(this PluginService @this)
        {
            return @this.State == ServiceState.Updating && @this.IsOperationScan;
        }

        public static bool IsCleanCompleted(this PluginService @this)
        {
            return @this.IsOperationClean && @this.State == ServiceState.Completed;
        }

        public static bool IsCleanStarted(this PluginService @this)
        {
            return @this.IsOperationClean && @this.State == ServiceState.Updating;
        }

        public static bool IsScanCompleted(this PluginService @this)
        {
            return @this.IsOperationScan && @this.State == ServiceState.Completed;
        }
    }
}

namespace MacCleaner2.Jsvm
{
    public static class PathHelper
    {
        /// <summary>
        /// Returns the text after the last "Contents/Resources/", with no leading slash:
        /// "/X.app/Contents/Resources/gui/app.js" gives "gui/app.js". Because LastIndexOf is used,
        /// a nested bundle resolves against its deepest Resources folder. The match is
        /// case-sensitive, and a path without the marker gets an ArgumentException.
        /// </summary>
        public static string GetRelativeResourcePath(string path)
        {
            Check.ArgumentNotWhiteSpace(path, "path");

            int pos = path.LastIndexOf(_contentsResourcePattern, StringComparison.InvariantCulture);
            if (pos < 0)
            {
                throw new ArgumentException("Not resource path", "path");
            }

            return path.Substring(pos + _contentsResourcePattern.Length);
        }

        static readonly string _contentsResourcePattern = "Contents/Resources/";
    }
}

namespace MacCleaner2.Jsvm
{
    public static class WebHelper
    {
        /// <summary>
        /// WebKit hands JavaScript undefined to native code as an object of class WebUndefined, so
        /// the test goes by class name. A null reference is not counted as undefined here.
        /// </summary>
        public static bool IsUndefined(NSObject obj)
        {
            return obj != null && obj.Class.Name == "WebUndefined";
        }

        /// <summary>
        /// Treats a null argument and an explicit JavaScript undefined alike.
        /// </summary>
        public static bool IsNullOrUndefined(NSObject obj)
        {
            return obj == null || IsUndefined(obj);
        }
    }
}

namespace MacCleaner2.Jsvm
{
    /// <summary>
    /// Writes log lines tagged with the caller's file name, line and member. The caller-info
    /// attributes fill those three optional parameters at each call site, so callers pass only the
    /// message.
    /// </summary>
    public static class GUILogger
    {
        const string CALL_INFO_FORMAT = "{0}({2}) - {1}";
        const string EXTENDED_CALL_INFO_FORMAT = "{0}({1},{2}) - {3}::{4}";
        const string MESSAGE_FORMAT = "{0}  >>>  from: {1}";
        /// <summary>
        /// The trailing newline and tabs put whatever is logged after the message onto its own
        /// indented line.
        /// </summary>
        const string MESSAGE_WITHEXCEPTION_FORMAT = "{0}  >>>  from: {1}\n\t\t\t ";
        const string JS_CALL_FORMAT = "(JS CALL) {0}";
        const string JS_EVENT_FORMAT = "(JS EVENT) {0}";

        /// <summary>
        /// When set, Debug and JsEvent messages are raised to Info level; when clear, they go out
        /// at Debug level. JsCall, Info, Warn and Error ignore this flag.
        /// </summary>
        [ExternalField("WriteDetailedGuiLog", Description = "Enable detailed logging. (JS CALL; JS EVENT)")]
        static bool _writeDetailedGuiLog;

        static string GetExtendedCallInfo()
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame frame = stackTrace.GetFrame(2);
            string apiOperation = string.Format(EXTENDED_CALL_INFO_FORMAT,
                                                Path.GetFileName(frame.GetFileName()),
                                                frame.GetFileLineNumber(),
                                                frame.GetFileColumnNumber(),
                                                frame.GetMethod().DeclaringType.FullName, frame.GetMethod()
                );

            return apiOperation;
        }

        public static void ConsoleLog(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            // Writes to standard output instead of Log, so neither the log levels nor the
            // detailed-log flag affect it.
            Console.WriteLine(MESSAGE_FORMAT, message, location);
        }

        public static void Debug(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            if (_writeDetailedGuiLog)
            {
                // The "(DEBUG)" prefix keeps promoted debug messages distinguishable from genuine
                // Info lines.
                Log.Info(MESSAGE_FORMAT, string.Format("(DEBUG) {0}", message), location);
            }
            else
            {
                Log.Debug(MESSAGE_FORMAT, message, location);
            }
        }

        public static void JsCall(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            Log.Info(MESSAGE_FORMAT, string.Format(JS_CALL_FORMAT, message), location);
        }

        public static void JsEvent(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            if (_writeDetailedGuiLog)
            {
                Log.Info(MESSAGE_FORMAT, string.Format(JS_EVENT_FORMAT, message), location);
            }
            else
            {
                Log.Debug(MESSAGE_FORMAT, string.Format(JS_EVENT_FORMAT, message), location);
            }
        }

        public static void Info(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            Log.Info(MESSAGE_FORMAT, message, location);
        }

        public static void Warn(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            Log.Warn(MESSAGE_FORMAT, message, location);
        }

        public static void Error(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            Log.Error(MESSAGE_FORMAT, message, location);
        }

        public static void Error(string message,
                                 Exception exception,
                                 [System.Runtime.CompilerServices.CallerFilePath] string file = "",
                                 [System.Runtime.CompilerServices.CallerMemberName] string member = "",
                                 [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string location = string.Format(CALL_INFO_FORMAT, Path.GetFileName(file), member, line);
            string msg = string.Format(MESSAGE_WITHEXCEPTION_FORMAT, message, location);
            // The exception is passed to Log.Error as its own argument rather than being formatted
            // into the message text.
            Log.Error(msg, exception);
        }
    }
}
