using System.Collections.Generic;

using MacCleaner2.Jsvm;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.Statistics;

namespace MacCleaner2
{
    /// <summary>
    /// Hands the page its environment object, follows the page's clicks and keys, and reports failed
    /// loads.
    /// </summary>
    public class MainWindowWebFrameLoadDelegate : WebFrameLoadDelegate
    {
        /// <summary>Set when the page saw the last mouse click; the window clears it at each mouse-down.</summary>
        public static bool _domClick;

        /// <summary>Set when the page saw the last key; the window clears it after each key it checks.</summary>
        public static bool _domKey;

        /// <summary>The page's frames by id ("iframeBuynow", "iframeCheckout...").</summary>
        public static Dictionary<string, DomHtmlIFrameElement> _dict_iframes = new Dictionary<string, DomHtmlIFrameElement>();

        private readonly MacCleaner2Application _app;
        private readonly MCJsEnvironment _environment;

        public MainWindowWebFrameLoadDelegate(MacCleaner2Application app, MCJsEnvironment environment)
        {
            _app = app;
            _environment = environment;
        }

        public override void ClearedWindowObject(WebView webView, WebScriptObject windowObject, WebFrame forFrame)
        {
            windowObject.SetValueForKey(_environment, new NSString("JsEnvironment"));

            var document = forFrame.DomDocument;
            document.AddEventListener("click", HandleDomClick, true);
            document.AddEventListener("keyup", HandleDomKey, true);
        }

        public override void FailedProvisionalLoad(WebView sender, NSError error, WebFrame forFrame)
        {
            _app.RaiseWebFrameLoadError(new EventArgs_WebFrame_LoadError
            {
                RequestUrl = forFrame.ProvisionalDataSource.Request.Url.AbsoluteString,
                LoadedUrl = string.Empty
            });
        }

        private void HandleDomClick(DomEvent evt)
        {
            _domClick = true;
            _app.AppEventManager.OnWebViewClicked(evt);
        }

        private void HandleDomKey(DomEvent evt)
        {
            _domKey = true;
        }

        public static void SendStats_ShowingIFrame(string iframeName)
        {
            MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.OpenSecondaryWindow, iframeName);
        }

        public static void SendStats_ClosingIFrame(bool wasCheckout, string iframeId)
        {
            MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.CloseSecondaryWindow, iframeId, EventParameter.IsOk, wasCheckout.ToString());
        }

        /// <summary>Records the site event; nothing is sent.</summary>
        public static void Send_UrlEvent(string url, bool flag)
        {
            MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.Action, url, EventParameter.Subject, "SiteEvent");
        }
    }
}
