/*
 * Builds the one application object. It reads the external settings and creates the services once,
 * then Start takes the authentication and anti-theft managers from the product helper, wires their
 * events, observes tray-agent notifications and starts a connectivity timer. Views read its
 * properties and subscribe to its events, which it raises itself or forwards from the managers
 * with itself as sender. Account, licence and anti-theft calls go to the managers or to the main
 * thread context and report back through callbacks or events. Construction must finish before
 * Start, because Start's helpers may read SharedApplication.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

using ApplicationFramework.Licensing;
using MacCleaner2.Jsvm;
using McModel;
using McModel.AppEvents;
using McModel.LiteModel;
using McModel.Model;
using MonoMac.AppKit;
using MonoMac.Foundation;
using Util;
using Util.Configuration;
using Util.Cyan;
using Util.Diagnostics;
using Util.IO;
using Util.Net.Auth;
using Util.Statistics;
using Util.WebX;

namespace MacCleaner2
{
    /// <summary>
    /// The application object: the services, managers, settings and state the views read. It is made
    /// once, on the main thread, when first read.
    /// </summary>
    public sealed class MacCleaner2Application : CyanApplication
    {
        /// <summary>
        /// The user default that holds "true" while an account is logged on; the same key
        /// MCJsAuthenticationManager.IsLoggedOn reads.
        /// </summary>
        const string LogOnKey = "_isLoggedOn";
        /// <summary>
        /// Written on the first construction and not removed here, so whether the key exists is
        /// what matters; its value is never read.
        /// </summary>
        const string FirstLaunchKey = "_firstLaunchRecorded";

        static MacCleaner2Application s_sharedApplication;

        /// <summary>
        /// When true, each connectivity tick counts as connected without running the check.
        /// </summary>
        [ExternalField("InternetConnectedAlways")]
        public static bool _internetConnected_Always = false;

        /// <summary>
        /// Set when a ShowNagPAFunnel message arrives from the tray agent; this class never clears
        /// it.
        /// </summary>
        internal bool _showNagPAFunnel;

        /// <summary>
        /// Last reported connectivity; a tick raises the toggle event only when a new reading
        /// differs from it.
        /// </summary>
        bool _isInternetConnected;
        /// <summary>
        /// Kept so TryClose can stop the repeating ticks.
        /// </summary>
        NSTimer _connectivityTimer;

        MacCleaner2Application()
        {
            // Any value other than "P3" in some casing gives "P2", and so does a missing setting:
            // "p3" gives "P3", "P4" gives "P2". ShouldRegisterBeforeClean depends on the "P2"
            // value.
            InternalProductName = string.Equals(ExternalSettings.Get("InternalProductName"), "P3", StringComparison.OrdinalIgnoreCase) ? "P3" : "P2";
            // A missing setting gives the enum's default value; the next two lines work the same
            // way.
            SystemStatusStyle = ExternalSettings.Get("SystemStatusStyle", default(SystemStatusStyle));
            Flow = ExternalSettings.Get("Flow", default(Flow));
            SystemScanMarkupStyle = ExternalSettings.Get("SystemScanMarkupStyle", default(util_AppConfig.enFunnelStyle));
            IsQASession = ExternalSettings.Get("IsQASession", false);
            EnableAntiMalwareTool = ExternalSettings.Get("EnableAntiMalwareTool", false);
            // Missing string settings fall back to fixed names through "??", so these properties
            // are never null.
            SkinName = ExternalSettings.Get("SkinName") ?? "Default";
            NagStyle = ExternalSettings.Get("NagStyle") ?? "Default";
            NavMenuStyle = ExternalSettings.Get("NavMenuStyle") ?? "Default";
            SidebarActivation = ExternalSettings.Get("SidebarActivation") ?? "Default";
            CompanyName = ExternalSettings.Get("CompanyName") ?? "Vendor";

            string recorded;
            // Must run before the save below: a missing key means true on this launch, and every
            // later launch finds the key and gets false. Swapping the two lines would make it
            // always false.
            IsFirstLaunch = !UserDefaultsPreferences.TryReadString(FirstLaunchKey, out recorded);
            UserDefaultsPreferences.SaveKey(FirstLaunchKey, "true");

            ProductInfo = CyanProductInfo.Create(ProductType.MacCleaner2);
            StatisticsService = new StatisticsService();
            StatisticsController = new AppStatistics();
            AppEventManager = new AppEventManager();

            // Each service is created once here and held for the object's lifetime; the properties
            // have private setters.
            AutoCleanupService = new AutoCleanupService();
            TrashCleanupService = new TrashCleanupService();
            UninstallerService = new UninstallerService();
            DuplicateFinderService = new DuplicateFinderService();
            LargeFileCleanerService = new LargeFileCleanerService();
            ExtensionCleanupService = new ExtensionCleanupService();
            EraserService = new EraserService();
            ApplicationUpdaterService = new ApplicationUpdaterService();
            AntivirusService = new AntivirusService();

            // Seeds the last known state, so the first timer tick raises an event only if
            // connectivity changed since construction.
            _isInternetConnected = AppStatisticsManager.Check_HasInternetConnection();
        }

        /// <summary>
        /// The one application object. The product helper reads it while it is being made, so the
        /// managers it hands out are taken right after.
        /// </summary>
        public static MacCleaner2Application SharedApplication
        {
            get
            {
                // There is no lock; the type's rule that creation happens on the main thread is
                // what keeps this to one instance.
                if (s_sharedApplication == null)
                {
                    // The field is set before Start runs, so a read of SharedApplication from
                    // inside Start returns this object instead of building a second one.
                    s_sharedApplication = new MacCleaner2Application();
                    s_sharedApplication.Start();
                }
                return s_sharedApplication;
            }
        }

        void Start()
        {
            var helper = ProductHelper.SharedHelper;
            // Marks the plugins that are also in the auto-starting list.
            foreach (var plugin in helper.EnginePlugins)
                Log.Info("Engine plugin loaded: {0}{1}", plugin, helper.AutoStartingEnginePlugins.Contains(plugin) ? " (started)" : "");

            _authenticationManager = helper.GetAuthenticationManager();
            _antitheftManager = helper.GetAntitheftManager();
            // Re-raises the manager's own event arguments with the application as sender.
            _antitheftManager.StatusChanged += (sender, e) => e.Raise(this, ref AntiTheftStatusChanged);
            _authenticationManager.LogOnStateChanged += HandleLogOnStateChanged;
            // Registers one observer per enum member, named by the member's name. Each lambda
            // captures its own loop variable, so a notification is handled as the message it was
            // registered for. A notification object that is not an NSString arrives as a null
            // argument.
            foreach (RemoteMessages message in Enum.GetValues(typeof(RemoteMessages)))
                NSDistributedNotificationCenter.DefaultCenter.AddObserver(new NSString(message.ToString()), n => HandleRemoteMessage(message, n.Object as NSString));

            // Connectivity is checked every few seconds, and a change is reported once.
            _connectivityTimer = NSTimer.CreateRepeatingScheduledTimer(TimeSpan.FromSeconds(5), CheckInternetConnection);
        }

        /// <summary>
        /// Set in Start, not in the constructor, so they stay null until Start has run.
        /// </summary>
        AuthenticationManager _authenticationManager;
        AntitheftManager _antitheftManager;

        #region Services and managers

        public AntivirusService AntivirusService { get; private set; }
        public AutoCleanupService AutoCleanupService { get; private set; }
        public UninstallerService UninstallerService { get; private set; }
        public DuplicateFinderService DuplicateFinderService { get; private set; }
        public LargeFileCleanerService LargeFileCleanerService { get; private set; }
        public ExtensionCleanupService ExtensionCleanupService { get; private set; }
        public TrashCleanupService TrashCleanupService { get; private set; }
        public EraserService EraserService { get; private set; }
        public ApplicationUpdaterService ApplicationUpdaterService { get; private set; }

        public AuthenticationManager AuthenticationManager { get { return _authenticationManager; } }
        public AntitheftManager AntitheftManager { get { return _antitheftManager; } }

        public StatisticsService StatisticsService { get; private set; }
        public AppStatistics StatisticsController { get; private set; }
        public AppEventManager AppEventManager { get; private set; }

        /// <summary>Takes commands from outside the page (tray agent, notifications).</summary>
        internal MCJsApplication CommandExecutor { get; set; }

        #endregion

        #region Product and settings

        public CyanProductInfo ProductInfo { get; private set; }
        /// <summary>
        /// ProductInfo is set in the constructor, so Name is readable from then on.
        /// </summary>
        public string Name { get { return ProductInfo.AppInfo.Name; } }
        public string CompanyName { get; private set; }
        public string InternalProductName { get; private set; }
        public string SkinName { get; private set; }
        public string ResourceFileName { get { return "resources.js"; } }
        internal SystemStatusStyle SystemStatusStyle { get; private set; }
        internal Flow Flow { get; private set; }
        public util_AppConfig.enFunnelStyle SystemScanMarkupStyle { get; private set; }
        public string NagStyle { get; private set; }
        public string NavMenuStyle { get; private set; }
        public string SidebarActivation { get; private set; }
        public bool IsQASession { get; private set; }
        public bool EnableAntiMalwareTool { get; private set; }
        public bool IsFirstLaunch { get; private set; }

        /// <summary>The folder of the page: index.html and its scripts.</summary>
        public string GetHtmlGuiPath()
        {
            return Path.Combine(NSBundle.MainBundle.ResourcePath, "gui");
        }

        public string GetScreenshotPath()
        {
            // The file name is the product name plus the local time to the second, with dots in
            // the time. Two shots in the same second get the same path.
            return Path.Combine(UserFolders.Home, "Desktop", string.Format("{0} {1:yyyy-MM-dd HH.mm.ss}.png", Name, DateTime.Now));
        }

        public string GetCustomInfo(string key, string defaultValue)
        {
            string value;
            // A stored value wins; the default is returned only when the key is absent.
            return UserDefaultsPreferences.TryReadString(key, out value) ? value : defaultValue;
        }

        public void SetCustomInfo(string key, string value)
        {
            UserDefaultsPreferences.SaveKey(key, value);
        }

        #endregion

        #region Licence

        public event EventHandler<LicenseStatusChangedEventArgs> LicenseStatusChanged;

        /// <summary>A fresh install is on trial; only the licence server could change that.</summary>
        public LicenseStatus LicenseStatus { get { return LicenseStatus.Trial; } }

        public bool IsActivated { get { return LicenseStatus == LicenseStatus.Activated; } }

        /// <summary>
        /// Sends the key to the licence server. The server is a stand-in that refuses every key; the
        /// answer comes back on the main thread.
        /// </summary>
        public void ActivateAsync(string serial, Action<ActivationResult> callback)
        {
            Log.Info("Activation requested; the licence server refuses the key.");
            // Posting defers both steps to the main thread context, so the callback never runs
            // before this method returns. The callback runs first, then the status event carrying
            // the current status.
            MainThreadContext.Post(_ =>
            {
                callback(ActivationResult.ActivationCodeIsNotValid);
                new LicenseStatusChangedEventArgs(LicenseStatus).Raise(this, ref LicenseStatusChanged);
            }, null);
        }

        /// <summary>
        /// When the InAppBuyNowUrl setting is present it is returned as is, with no version added,
        /// unlike the FormatUrl methods.
        /// </summary>
        public string InAppBuyNowUrl { get { return ExternalSettings.Get("InAppBuyNowUrl") ?? "https://buy.vendor.example/inapp?product=MacCleaner2"; } }

        /// <summary>Adds the app version to a URL: "&amp;appver=" when it has a query, else "?appver=".</summary>
        public string FormatUrl(string url, bool escape)
        {
            var version = NSBundle.MainBundle.InfoDictionary.ObjectForKey(new NSString("CFBundleShortVersionString")) as NSString;
            // Example: "page?id=3" with version "2.1" gives "page?id=3&appver=2.1", and "page"
            // gives "page?appver=2.1". Escaping covers the whole result, so "?", "=" and "&" also
            // become percent codes.
            var formatted = url + (url.Contains("?") ? "&" : "?") + "appver=" + (string)version;
            return escape ? Uri.EscapeDataString(formatted) : formatted;
        }

        public string FormatUrl_Buy_WithAppVer()
        {
            // A BuyUrl setting replaces the default address before the version is added.
            return FormatUrl(ExternalSettings.Get("BuyUrl") ?? "https://buy.vendor.example/?product=MacCleaner2", false);
        }

        public string FormatUrl_BuyAntivirus_WithAppVer()
        {
            return FormatUrl(ExternalSettings.Get("BuyAntivirusUrl") ?? "https://buy.vendor.example/?product=MacCleaner2Antivirus", false);
        }

        #endregion

        #region QA simulation

        public event EventHandler<SimulationStateChangedEventArgs> SimulationStateChanged;

        /// <summary>
        /// Starts as None, the enum's zero value, until a valid simulation arrives.
        /// </summary>
        public SimulationState SimulationState { get; private set; }

        /// <summary>
        /// In a QA session, takes the state from json such as {"state":"Started"}; otherwise it is
        /// ignored.
        /// </summary>
        public void SimulateSession(string json)
        {
            if (!IsQASession)
            {
                Log.Warn("Simulation ignored outside a QA session.");
                return;
            }
            // Null json is matched as empty and fails. The pattern takes the first "state" string
            // value: {"state":"finished"} yields "finished", which the case-insensitive parse
            // turns into Finished.
            var match = System.Text.RegularExpressions.Regex.Match(json ?? "", "\"state\"\\s*:\\s*\"(\\w+)\"");
            SimulationState state;
            if (!match.Success || !Enum.TryParse(match.Groups[1].Value, true, out state))
            {
                Log.Warn("Invalid simulation: {0}", json);
                return;
            }
            // The property is set before the event, so handlers that read SimulationState see the
            // new value.
            SimulationState = state;
            new SimulationStateChangedEventArgs(state).Raise(this, ref SimulationStateChanged);
        }

        #endregion

        #region Account

        public event EventHandler<AuthenticationFailedEventArgs> SignUpFailed;
        public event EventHandler<EventArgs> LogOnFailed;
        public event EventHandler<LogOnStateEventArgs> LogOnStateChanged;

        public string AccountEmail { get { return AuthenticationManager.CurrentEmail; } }

        public bool IsLoggedOn()
        {
            return MCJsAuthenticationManager.IsLoggedOn;
        }

        /// <summary>
        /// Makes an account and logs it on; the password goes to the user by mail, which the sign-in
        /// stand-in writes to the log.
        /// </summary>
        public async void SignUp(string email, bool shouldSubscribe)
        {
            // An "N"-format GUID is 32 hex digits with no hyphens; its first 10 become the
            // password.
            var password = Guid.NewGuid().ToString("N").Substring(0, 10);
            // Only AuthenticationFailedException becomes SignUpFailed, and the log line runs only
            // after sign-up completes.
            try
            {
                await AuthenticationManager.SignUpAsync(email, password);
                Log.Info("Account mail to {0}: password {1}{2}", email, password, shouldSubscribe ? " (subscribed)" : "");
            }
            catch (AuthenticationFailedException ex)
            {
                new AuthenticationFailedEventArgs(ex.FailureReason).Raise(this, ref SignUpFailed);
            }
        }

        public async void LogOn(string email, string password)
        {
            try
            {
                // Nothing is raised here on success; the new log-on state reaches views through
                // HandleLogOnStateChanged.
                await AuthenticationManager.LogOnAsync(email, password);
            }
            catch (AuthenticationFailedException ex)
            {
                Log.Info("Log-on failed: {0}", ex.FailureReason);
                EventArgs.Empty.Raise(this, ref LogOnFailed);
            }
        }

        public async void LogOff()
        {
            await AuthenticationManager.LogOffAsync();
        }

        /// <summary>The callback gets null when the mail was sent, else the reason it was not.</summary>
        public async void RequestPasswordReset(string email, Action<AuthenticationFailedException> callback)
        {
            try
            {
                await AuthenticationManager.RequestPasswordResetAsync(email);
                // Null tells the caller the request succeeded. For an
                // AuthenticationFailedException the callback gets the exception instead, so it
                // runs once in either case.
                callback(null);
            }
            catch (AuthenticationFailedException ex)
            {
                callback(ex);
            }
        }

        void HandleLogOnStateChanged(object sender, LogOnStateEventArgs e)
        {
            // Saved as "true" or "false" before the event is forwarded, so subscribers that read
            // IsLoggedOn already see the new state.
            UserDefaultsPreferences.SaveKey(LogOnKey, e.IsLoggedOn ? "true" : "false");
            e.Raise(this, ref LogOnStateChanged);
        }

        /// <summary>Find &amp; Fix of the account edition asks for an account before it fixes.</summary>
        public bool ShouldRegisterBeforeClean(PluginService service)
        {
            // True only for the "P2" edition together with an AutoCleanupService or a subclass of
            // it.
            return InternalProductName == "P2" && service is AutoCleanupService;
        }

        #endregion

        #region Anti-theft

        public event EventHandler<AntitheftStatusChangedEventArgs> AntiTheftStatusChanged;

        public bool IsAntiTheftActivated { get { return AntitheftManager.IsActivated; } }

        public async void ActivateAntiTheft()
        {
            try
            {
                // Any failure is logged and not rethrown; an async void method has no caller that
                // could await the exception.
                await AntitheftManager.ActivateAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                Log.Error("Anti-theft activation failed.", ex);
            }
        }

        #endregion

        #region Connectivity and web

        public event EventHandler<InternetConnectionStateChangedEventArgs> Observers_InternetConnection_Toggled;
        public event EventHandler<EventArgs_WebFrame_LoadError> Observers_WebFrame_LoadError;
        public event EventHandler<ShowNagPAFunnel_EventArgs> ShowNagPAFunnel_Changed;
        public event EventHandler<ApplicationEventArgs> HideStartView_Event;

        void CheckInternetConnection()
        {
            // The always flag skips the check.
            var connected = _internetConnected_Always || AppStatisticsManager.Check_HasInternetConnection();
            // Example: stored false and a reading of true set the field to true and raise an event
            // carrying true. The next true reading returns here without raising.
            if (connected == _isInternetConnected)
                return;
            _isInternetConnected = connected;
            new InternetConnectionStateChangedEventArgs(connected).Raise(this, ref Observers_InternetConnection_Toggled);
        }

        internal void RaiseWebFrameLoadError(EventArgs_WebFrame_LoadError e)
        {
            e.Raise(this, ref Observers_WebFrame_LoadError);
        }

        public Task<PreferredBrowserInfo> GetPreferredBrowserAsync()
        {
            // Returns an already completed task with the default browser type.
            return Task.FromResult(new PreferredBrowserInfo(WebBrowserType.Default));
        }

        /// <summary>Hands the URL to the user's browser (xdg-open here); false when none takes it.</summary>
        public bool OpenUrlInWebBrowser(string url, WebBrowserType browser)
        {
            // Recorded before the launch, so a launch that fails is still counted.
            StatisticsService.Append(EventKey.LinkInNewWindowOpened, url, EventParameter.BrowserType, browser.ToString());
            try
            {
                // Disposing releases the process handle at once without waiting for the browser;
                // reaching return means the process started.
                using (Process.Start(new ProcessStartInfo("xdg-open", url) { UseShellExecute = false }))
                    return true;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Only this exception type gives false; other exceptions propagate to the caller.
                Log.Info("No browser here; the URL would open: {0}", url);
                return false;
            }
        }

        #endregion

        #region Support and shell

        public bool IsPersonalAssistantActivated { get { return false; } }

        /// <summary>The personal assistant is another program; here a stand-in that only logs.</summary>
        public void OpenPersonalAssistant()
        {
            Log.Info("Personal assistant opened (stand-in).");
        }

        public Task LaunchAndWaitSupportWizardAsFeedback()
        {
            Log.Info("Support Wizard launched as feedback (stand-in).");
            return Task.FromResult(0);
        }

        public void ShowSupportWizard(SupportWizardLaunchReason reason)
        {
            Log.Info("Support Wizard shown (stand-in): {0}", reason);
        }

        /// <summary>The tray agent is another program; here a stand-in that only logs.</summary>
        public void SendRemoteMessageToTrayAgent_ViaGSEvent(RemoteMessages message)
        {
            Log.Info("Message to the tray agent (stand-in): {0}", message);
        }

        /// <summary>A message of the tray agent: a command to the page, or the start view or nag funnel flag.</summary>
        void HandleRemoteMessage(RemoteMessages message, string argument)
        {
            Log.Info("Message from the tray agent: {0} {1}", message, argument);
            // TestMessage, and any value without a case below, is only logged.
            switch (message)
            {
                case RemoteMessages.DoAction: CommandExecutor.DoAction(); break;
                case RemoteMessages.StartAutomaticScan: CommandExecutor.StartAutomaticScan(); break;
                case RemoteMessages.ShowLicenseWindow: CommandExecutor.ShowLicenseWindow(); break;
                // Only the exact string "true" passes true; null or "True" pass false.
                case RemoteMessages.SelectTrashCleaner: CommandExecutor.SelectTrashCleaner(argument == "true"); break;
                case RemoteMessages.SelectUninstaller: CommandExecutor.SelectUninstaller(); break;
                case RemoteMessages.SelectAutoCleanup: CommandExecutor.SelectAutoCleanup(); break;
                case RemoteMessages.HideStartView: new ApplicationEventArgs().Raise(this, ref HideStartView_Event); break;
                case RemoteMessages.ShowNagPAFunnel:
                    // Set before raising, so handlers that read _showNagPAFunnel already see true.
                    _showNagPAFunnel = true;
                    new ShowNagPAFunnel_EventArgs().Raise(this, ref ShowNagPAFunnel_Changed);
                    break;
            }
        }

        /// <summary>Ends the program: the delegate answers Cancel to terminate:, so nothing else does.</summary>
        public void TryClose()
        {
            // Stops further ticks, which would otherwise keep calling CheckInternetConnection.
            if (_connectivityTimer != null)
                _connectivityTimer.Invalidate();
            // Stop ends the application's run loop.
            NSApplication.SharedApplication.Stop(null);
        }

        #endregion
    }

    public class PreferredBrowserInfo
    {
        public readonly WebBrowserType _webBrowserType;

        public PreferredBrowserInfo(WebBrowserType webBrowserType)
        {
            _webBrowserType = webBrowserType;
        }
    }

    /// <summary>Messages between the app and the tray agent: the agent accepts TestMessage and sends the others.</summary>
    public enum RemoteMessages
    {
        /// <summary>
        /// Member names are also the distributed notification names that Start observes, so
        /// renaming a member changes which notification is handled.
        /// </summary>
        TestMessage,
        DoAction,
        StartAutomaticScan,
        ShowLicenseWindow,
        SelectTrashCleaner,
        SelectUninstaller,
        SelectAutoCleanup,
        HideStartView,
        ShowNagPAFunnel
    }

    public enum SimulationState
    {
        None,
        Started,
        Finished
    }

    public class SimulationStateChangedEventArgs : EventArgs
    {
        public SimulationStateChangedEventArgs(SimulationState state)
        {
            State = state;
        }

        public SimulationState State { get; private set; }
    }

    public class InternetConnectionStateChangedEventArgs : EventArgs
    {
        public InternetConnectionStateChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; private set; }
    }

    public class EventArgs_WebFrame_LoadError : EventArgs
    {
        /// <summary>
        /// Nullable, so a load error can be raised without an HTTP status.
        /// </summary>
        public int? HttpStatus { get; set; }
        public string RequestUrl { get; set; }
        public string LoadedUrl { get; set; }
    }

    public class ShowNagPAFunnel_EventArgs : EventArgs
    {
    }

    public class ApplicationEventArgs : EventArgs
    {
    }
}
