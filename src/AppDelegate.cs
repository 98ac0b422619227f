/*
 * Connects AppKit lifecycle callbacks and custom URL Apple events to the shared
 * MacCleaner2Application. WillFinishLaunching registers HandleGetUrlEvent for GetUrl events. That
 * handler reads the URL's host as an action name and its query as parameters. DidFinishLaunching
 * fills product-name placeholders in the menus, loads resources and creates the main window
 * controller; handlers that run before this check for null and return. Activation, resignation,
 * sleep, wake and quit events are appended to the statistics service, and screenshots are captured
 * on the calling thread but saved on a pool thread.
 */
namespace MacCleaner2
{
    using ApplicationFramework.Licensing;
    using MacCleaner2.Jsvm;
    using McModel;
    using MonoMac.AppKit;
    using MonoMac.CoreGraphics;
    using MonoMac.Foundation;
    using MonoMac.ObjCRuntime;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using Util;
    using Util.Cyan;
    using Util.Diagnostics;
    using Util.IO;
    using Util.MonoMac.AppKit;
    using Util.Statistics;
    using Util.Threading;

    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        private readonly MacCleaner2Application _app;

        /// <summary>
        /// Stays null until DidFinishLaunching runs, so URL, activation and full-screen handlers
        /// check it before use.
        /// </summary>
        private MainWindowController _mainWindowController;
        /// <summary>
        /// Incremented before each report, so the first activation is sent to statistics as "1",
        /// the second as "2".
        /// </summary>
        private int _countDidBecomeActive;
        private int _countDidResignActive;
        /// <summary>
        /// Reset to the current UTC time and false on every DidBecomeActive.
        /// </summary>
        public static DateTime _timeDidBecomeActive;
        public static bool _clickAfterDidBecomeActive;

        public AppDelegate()
            : base()
        {
            _app = MacCleaner2Application.SharedApplication;

            var notificationCenter = NSWorkspace.SharedWorkspace.NotificationCenter;
            // Sleep and wake are observed on the workspace notification center, which is where
            // AppKit posts them; each observer records the notification's name.
            notificationCenter.AddObserver(NSWorkspace.WillSleepNotification, (notice) =>
            {
                AddNotificationToStats(notice, EventKey.WillSleepNotification);
            });
            notificationCenter.AddObserver(NSWorkspace.DidWakeNotification, notice =>
            {
                AddNotificationToStats(notice, EventKey.DidWakeNotification);
            });
        }

        /// <summary>
        /// Will be invoked by .NET machinery. This method must match the ExportAttribute!
        /// </summary>
        [Export("handleGetURLEvent:withReplyEvent:")]
        private void HandleGetUrlEvent(NSAppleEventDescriptor evt, NSAppleEventDescriptor replyEvt)
        {
            // The first (1-based) parameter of a GetUrl event holds the URL string.
            NSAppleEventDescriptor directObject = evt.DescriptorAtIndex(1);
            if (directObject == null)
                return;

            var url = directObject.StringValue;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            var nsUrl = new NSUrl(url);
            var host = nsUrl.Host;
            if (string.IsNullOrEmpty(host))
            {
                return;
            }

            UriSchemeAction action;
            // The parse is case-insensitive and also accepts numbers, so a host of "activate" or
            // "1" gives Activate; "none" parses to None and falls to the default branch.
            if (!Enum.TryParse(host, true, out action))
            {
                Log.Warn("Failed to parse host.");
                return;
            }

            var query = nsUrl.Query;
            // Starts empty so that Get returns null for every parameter when the URL has no query.
            NameValueCollection queryPairs = new NameValueCollection();
            if (!string.IsNullOrEmpty(query))
            {
                queryPairs = HttpUtility.ParseQueryString(query);
            }

            Log.Info("MacShiny URI event: {0}", action);

            switch (action)
            {
                case UriSchemeAction.Activate:
                    string key = queryPairs.Get("key");
                    if (key == null)
                    {
                        Log.Warn("Invalid query string.");
                        return;
                    }

                    // The callback records the activation result together with the full URL.
                    _app.ActivateAsync(key, result =>
                    {
                        _app.StatisticsService.Append(
                            EventKey.MacShinyUri,
                            url,
                            EventParameter.Result, result.ToString());
                    });
                    break;
                case UriSchemeAction.Simulate:
                    string json = queryPairs.Get("json");
                    if (json == null)
                    {
                        Log.Warn("No key '{0}' in query string", "json");
                        return;
                    }
                    _app.SimulateSession(json);
                    break;
                case UriSchemeAction.HideStartView:
                    // HideStartView is ignored until the main window exists.
                    if (_mainWindowController != null)
                    {
                        _mainWindowController.JsApplication.HideStartView();
                    }
                    break;
                default:
                    Log.Warn("Unsupported uri scheme action.");
                    return;
            }
        }

        public override void WillFinishLaunching(NSNotification notification)
        {
            Log.Info("WillFinishLaunching register handleGetURLEvent");

            // The selector text must match the Export name on HandleGetUrlEvent, or the Apple
            // event manager cannot dispatch to it.
            Selector eventSelector = new Selector("handleGetURLEvent:withReplyEvent:");
            NSAppleEventManager.SharedAppleEventManager.SetEventHandler(this, eventSelector, AEEventClass.Internet, AEEventID.GetUrl);
        }

        private static bool _debugMenusAdded;


        public static void AddDebugMenus()
        {
            Log.Info("AddDebugMenus");
            // The static flag allows only one insertion per process. It is set before the try, so
            // a failed attempt is not repeated.
            if (_debugMenusAdded)
            {
                Log.Info("_debugMenusAdded already set");
                return;
            }
            _debugMenusAdded = true;
            try
            {
                var application = NSApplication.SharedApplication;
                if (application != null)
                {
                    // Assumes the first main-menu item has a submenu; any exception from this
                    // lookup is logged instead of thrown.
                    var menuItems = application.Menu.ItemArray();
                    var first = menuItems[0];
                    var submenu = first.Submenu;

                    submenu.AddItem(new NSMenuItem("__SendGSMsgToTray__", (e, i) =>
                    {
                        Log.Info("__SendGSMsgToTray__");
                        MacCleaner2Application.SharedApplication.SendRemoteMessageToTrayAgent_ViaGSEvent(RemoteMessages.TestMessage);
                    }));

                    menuItems = submenu.ItemArray();
                    foreach (var item in menuItems)
                    {
                        Log.Info(item.Title);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error("AddDebugMenus {0}", ex.ToString());
            }
        }

        private void InitMainMenu(NSMenu mainMenu)
        {
            var mainMenuItems = mainMenu.ItemArray();
            // Flattens a single level, so items without a submenu contribute nothing and deeper
            // nested titles keep their placeholder.
            var items = mainMenuItems
              .SelectMany(menu => !menu.HasSubmenu ? new NSMenuItem[] { } : menu.Submenu.ItemArray());
            var menuItems = items.Where(item => item.Title.Contains("{ProductName}")).ToList();
            // With a product name of "Cleaner", "About {ProductName}" becomes "About Cleaner".
            menuItems.ForEach(i => i.Title = i.Title.Replace("{ProductName}", _app.ProductInfo.AppInfo.Name));
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            // The counter detects repeat calls; a second call is logged but launching still
            // proceeds.
            if (_cnt_DidFinishLaunching++ > 0)
            {
                Log.Error("2x DidFinishLaunching!!!!!!!!!!!!!");
            }

            if (notification != null)
            {
                if (notification.Object is NSApplication application)
                {
                    InitMainMenu(application.MainMenu);
                }
            }

            var translations = new Dictionary<string, string> {{"ProductName", _app.ProductInfo.AppInfo.Name}, {"Company", _app.CompanyName} };
            // Runs before the controller is created, with the translations passed alongside
            // culture and skin.
            _app.InitResources(_app.InternalProductName, System.Globalization.CultureInfo.CurrentUICulture, _app.SkinName, translations);

            _mainWindowController = new MainWindowController();
            _mainWindowController.Window.MakeKeyAndOrderFront(this);
            // Debug menu items are added only in QA sessions.
            if (_app.IsQASession)
                AddDebugMenus();

            Log.Trace("Main window controller has created.");
        }

        /// <summary>
        /// Returning true makes AppKit ask ApplicationShouldTerminate once the last window closes.
        /// </summary>
        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return true;
        }

        public override void WillTerminate(NSNotification notification)
        {
        }

        public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
        {
            _app.StatisticsService.Append(EventKey.UserActionProcessed, "Quit");
            // The reply is Cancel, so AppKit does not terminate here; whether the process ends is
            // left to TryClose.
            _app.TryClose();
            return NSApplicationTerminateReply.Cancel;
        }

        public override void DidBecomeActive(NSNotification notification)
        {
            _clickAfterDidBecomeActive = false;
            _timeDidBecomeActive = DateTime.UtcNow;
            Log.Trace("DidBecomeActive");

            MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.DidBecomeActive, (++_countDidBecomeActive).ToString());

            if (_mainWindowController == null)
            {
                Log.Warn("Main application became active, but main window has not initialized yet.");
                return;
            }

            // Sets only the Active flag, leaving other window state bits unchanged;
            // DidResignActive clears the same bit.
            _mainWindowController.Window.State |= MainWindowStates.Active;
            Log.Info("MainWindowStates.Active");

            Util.Statistics.AppStatistics.TrackUserActivity(false);
        }

        public override void DidResignActive(NSNotification notification)
        {
            Log.Trace("DidResignActive");

            MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.DidResignActive, (++_countDidResignActive).ToString());

            if (_mainWindowController == null)
            {
                Log.Warn("Main application resigned active, but main window has not initialized yet.");
                return;
            }

            _mainWindowController.Window.State &= ~MainWindowStates.Active;
            Log.Info("NOT: MainWindowStates.Active");


            Util.Statistics.AppStatistics.TrackUserActivity(false);
        }

        [Export("performTakeScreenshot:")]
        private void PerformTakeScreenshot(NSObject sender)
        {
            CGImage screenshot = null;
            RectangleF mainWindowFrame;
            string error = null;

            try
            {
                // Take screen shots quickly. The view should not be closed during this operation.
                screenshot = TakeMainWindowScreens(null, out mainWindowFrame, out error);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error("Exception occured while taking a screenshot.", ex);
            }

            if (screenshot == null)
            {
                // Defaults to empty so a non-null value always reaches statistics.
                if (error == null)
                    error = string.Empty;

                _app.StatisticsService.Append(EventKey.ExceptionProcessed, "performTakeScreenshot:", EventParameter.ProcessedValue, error);

                return;
            }

            // The task is not awaited; the finally block disposes the image whether saving
            // succeeded or failed.
            Task.Run(() =>
            {
                try
                {
                    // It can take some seconds for saving of a screenshot.
                    string path = MacCleaner2Application.SharedApplication.GetScreenshotPath();
                    screenshot.SaveToFile(path, CancellationToken.None);
                }
                catch (IOException ex)
                {
                    Log.Error("Exception occured while saving of a screenshot.", ex);
                }
                finally
                {
                    screenshot.Dispose();
                }
            });
        }

        [Export("performToggleFullScreen:")]
        private void PerformToggleFullScreen(NSObject sender)
        {
            if (_mainWindowController == null)
            {
                Log.Warn("The full screen is toggled, but main window has not initialized yet.");
                return;
            }

            _mainWindowController.Window.ToggleFullScreen(sender);
            Util.Statistics.AppStatistics.TrackUserActivity(false);
        }

        /// <summary>
        /// Must run on the GUI thread. With no window given it falls back to the application's main
        /// window. If that is missing and alsoDesktop is false, it returns null and sets err; with
        /// alsoDesktop, a null window is passed on. Any exception also yields null, with err set to
        /// the exception message.
        /// </summary>
        internal static CGImage TakeMainWindowScreens(NSWindow mainWindow, out RectangleF windowFrame,
            out string err, bool alsoDesktop = false)
        {
            err = null;
            windowFrame = new RectangleF();

            try
            {
                MainThread.EnsureGuiThread();

                if (mainWindow == null)
                {
                    mainWindow = NSApplication.SharedApplication.MainWindow;
                    if (mainWindow == null && alsoDesktop == false)
                    {
                        err =
                            "TakeMainWindowScreenshot no window. The app is inactive or hidden. Cannot take screenshot of main window.";
                        Log.Error(err);
                        return null;
                    }
                }

                return Screensh.TakeWindowScreen(mainWindow, out windowFrame, out err, alsoDesktop);
            }
            catch(Exception ex)
            {
                Log.Error(ex);
                err = ex.Message;
                return null;
            }
        }

        private void AddTitleBarButtonClickToStatistics(NSWindowButton buttonType)
        {
            // Dereferences _mainWindowController, so it can only run after DidFinishLaunching.
            var button = _mainWindowController.Window.StandardWindowButton(buttonType);
            if (button == null)
                return;

            button.Activated += (sender, e) =>
                                {
                                    MacCleaner2Application.SharedApplication.StatisticsService.Append(EventKey.UserActionFired, buttonType.ToString());

                                    Util.Statistics.AppStatistics.TrackUserActivity(false);
                                };
        }

        private static void AddNotificationToStats(NSNotification notice, EventKey eventKey)
        {
            MacCleaner2Application.SharedApplication.StatisticsService.Append(eventKey, notice.Name);
        }

        [Serializable]
        private enum UriSchemeAction
        {
            None,
            Activate,
            Simulate,
            HideStartView
        }


        private void ReleaseDesignerOutlets()
        {
        }


        private static int _cnt_DidFinishLaunching;
    }
}
