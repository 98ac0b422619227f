using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MacCleaner2;
using MacCleaner2.Jsvm;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.WebKit;
using McModel.LiteModel;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MacCleaner2.Tests
{
    /// <summary>
    /// The program as it starts: NSApplication.Init makes MCApplication and the app object, AppDelegate
    /// launches MainWindowController, which loads the page into the WebKit stand-in. Everything runs on
    /// the program's main loop, on a thread of its own; the tests drive it as the page's scripts do.
    /// </summary>
    static class ProgramHost
    {
        static readonly object s_lock = new object();
        static MainWindowController s_controller;

        static MainWindowController Controller
        {
            get
            {
                lock (s_lock)
                {
                    if (s_controller == null)
                        Launch();
                    return s_controller;
                }
            }
        }

        static void Launch()
        {
            NewHome();
            // A launch after the first: the first-launch chat step of Find & Fix is left out.
            Util.Configuration.UserDefaultsPreferences.SaveKey("_firstLaunchRecorded", "true");
            using (var ready = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    NSApplication.Init();
                    var application = NSApplication.SharedApplication;
                    var appDelegate = new AppDelegate();
                    application.Delegate = appDelegate;
                    appDelegate.WillFinishLaunching(null);
                    appDelegate.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", application));
                    s_controller = ((MainWindow)application.MainWindow).WindowController;
                    ready.Set();
                    NSRunLoop.Main.Run();
                }) { IsBackground = true, Name = "main" };
                thread.Start();
                ready.Wait();
            }
            WaitFor(() => Js("typeof app") == "object");
        }

        public static MCJsApplication App => Controller.JsApplication;

        public static MacCleaner2Application MainApp => Controller.MainApp;

        /// <summary>Starts the program if need be, then points HOME at a new empty folder and returns it.</summary>
        public static string UseHome()
        {
            var started = Controller;
            return NewHome();
        }

        /// <summary>The homes of this run, removed when it ends.</summary>
        static readonly string s_homes = Path.Combine(Path.GetTempPath(), "mc2-tests-" + Guid.NewGuid().ToString("N"));

        static string NewHome()
        {
            if (!Directory.Exists(s_homes))
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(s_homes, true);
            var home = Path.Combine(s_homes, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            return home;
        }

        /// <summary>Makes a tool's switcher as the program does, enabled, with its view models published in the page by id.</summary>
        public static ViewModelSwitcher Tool(MenuItemId id, params ViewModelType[] published)
        {
            var app = App;
            return OnMain(() =>
            {
                var switcher = ViewModelSwitcher.Create(app, id);
                switcher.IsEnabled = true;
                foreach (var type in published)
                    Expose(switcher.GetViewModel(type), EnumHelper.GetJsRepresentationOf(type));
                return switcher;
            });
        }

        public static T OnMain<T>(Func<T> work)
        {
            if (NSRunLoop.Main.IsMainThread)
                return work();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                NSRunLoop.Main.Post(() =>
                {
                    try { result = work(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "The main loop did not answer.");
            }
            if (error != null)
                throw new InvalidOperationException("Failed on the main loop.", error);
            return result;
        }

        public static void OnMain(Action work)
        {
            OnMain(() => { work(); return 0; });
        }

        static WebView PageView()
        {
            var controller = Controller;
            return (WebView)OnMain(() => controller.Window.ContentView.Subviews[0]);
        }

        /// <summary>Runs code in the page and returns what WebKit's string evaluation gives.</summary>
        public static string Js(string code)
        {
            var view = PageView();
            return OnMain(() => view.StringByEvaluatingJavaScriptFromString(code));
        }

        /// <summary>Publishes a native object in the page as window[name].</summary>
        public static void Expose(NSObject obj, string name)
        {
            if (obj is MCJsViewModel)
                s_views[name] = (MCJsViewModel)obj;
            var view = PageView();
            OnMain(() => view.WindowScriptObject.SetValueForKey(obj, new NSString(name)));
        }

        /// <summary>Runs code that sets window.r once it is done, and returns r as text.</summary>
        public static string Await(string code)
        {
            Js("window.r = undefined;");
            Js(code);
            WaitFor(() => Js("String(window.r)") != "undefined");
            return Js("String(window.r)");
        }

        /// <summary>The view models the tests published in the page, by their names there.</summary>
        static readonly Dictionary<string, MCJsViewModel> s_views = new Dictionary<string, MCJsViewModel>();

        /// <summary>
        /// Presses the view model's main button to scan, and waits for the service to complete. Unlicensed,
        /// the button scans from the start, after an empty scan or after a clean; results an earlier test
        /// left are first cleaned behind the gate, as the licensed button does.
        /// </summary>
        public static void Scan(string vm)
        {
            var view = s_views[vm];
            var switcher = (NodeBasedViewModelSwitcher)view.Switcher;
            if (OnMain(() => switcher.ShouldDisplayTrialLimitationWindow(view)))
                Assert.True(Clean(vm));
            Assert.Equal("true", Await(vm + ".performMainButtonAction(function (ok) { r = ok; })"));
            WaitFor(() => OnMain(() => switcher.Service.State) == ServiceState.Completed);
        }

        /// <summary>
        /// The clean the licensed main button reaches after the trial check: the switcher's own CleanAsync,
        /// with its rules. False when it does not clean; else waits for the service to complete.
        /// </summary>
        public static bool Clean(string vm)
        {
            var view = s_views[vm];
            var switcher = (NodeBasedViewModelSwitcher)view.Switcher;
            var clean = typeof(NodeBasedViewModelSwitcher).GetMethod("CleanAsync", BindingFlags.Instance | BindingFlags.NonPublic);
            if (!OnMain(() => (Task<bool>)clean.Invoke(switcher, new object[] { view })).Result)
                return false;
            WaitFor(() => OnMain(() => switcher.Service.State) == ServiceState.Completed);
            return true;
        }

        public static void WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            var limit = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < limit, "Timed out waiting for the program.");
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>Runs a class's tests in the order of their names.</summary>
    public class ByNameOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }
}
