/*
 * Drives the app's Find & Fix flow through script calls, then checks the files on disk and the
 * JSON the view models report. Most tests share one in-process app. PlantJunk or UseHome sets up a
 * home folder, ScanInFindFix scans and publishes the result view to script as "result", and Clean
 * then fixes through it, so each assertion reads the state the step before it left. The logon
 * state also carries from test to test, which is why E signs up only when it finds the app logged
 * off. A, C and G start their own RunningProgram instead, talking to it by "js" lines and reading
 * its printed output, so nothing they do reaches the shared app.
 */
using System.IO;
using System.Linq;
using MacCleaner2.Jsvm;
using MacCleaner2.Resources;
using McModel.LiteModel;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>
    /// The one-click scan and fix (Find &amp; Fix, System Status, the start view) on the app's one
    /// auto-cleanup service; the tests run in the order of their names.
    /// </summary>
    [TestCaseOrderer("MacCleaner2.Tests.ByNameOrderer", "MacCleaner2.Tests")]
    public class AutoCleanupTests
    {
        /// <summary>
        /// Plants two junk items, a 5000-byte file in a cache folder and a 1234-byte log, so a scan
        /// finds two cleaning issues of 6234 bytes together; returns the home it used.
        /// </summary>
        static string PlantJunk()
        {
            var home = UseHome();
            Directory.CreateDirectory(Path.Combine(home, "Library", "Caches", "com.app.one"));
            File.WriteAllBytes(Path.Combine(home, "Library", "Caches", "com.app.one", "cache.db"), new byte[5000]);
            Directory.CreateDirectory(Path.Combine(home, "Library", "Logs"));
            File.WriteAllBytes(Path.Combine(home, "Library", "Logs", "app.log"), new byte[1234]);
            return home;
        }

        /// <summary>Selects Find &amp; Fix, scans with its main button and publishes its result view as "result".</summary>
        static void ScanInFindFix()
        {
            Js("app.selectMenuItem(app.menuItem('findFixMenuItem'))");
            // Scan and Clean address a view by the script name that Expose gave it, so the Find &
            // Fix view is published as "findFix" first; after the scan the current view is a
            // different one, published anew as "result".
            Expose(OnMain(() => App.CurrentViewModel), "findFix");
            Scan("findFix");
            Expose(OnMain(() => App.CurrentViewModel), "result");
            Assert.Equal("findFixResult", Js("result.id()"));
        }

        /// <summary>Makes an account through the registration window, which logs it on.</summary>
        static void SignUp()
        {
            // A fresh GUID in "N" form makes the address unique, so each call registers a new
            // account; WaitFor then blocks until script reports the logon.
            Js("app.modalWindow('registration').signUp('" + System.Guid.NewGuid().ToString("N") + "@user.com', false)");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
        }

        /// <summary>Plants a log in the running program's home and scans with the shown view's main button; returns the log's path.</summary>
        static string PlantLogAndScan(RunningProgram program)
        {
            // The same 1234-byte log as PlantJunk, but under the separate program's own home; the
            // scan's callback prints "scanned true", which is the line WaitForOutput watches for.
            var log = Path.Combine(program.Home, "Library", "Logs", "app.log");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.WriteAllBytes(log, new byte[1234]);
            program.Send("js app.currentViewModel().performMainButtonAction(function (ok) { console.log('scanned ' + ok); })");
            Assert.True(program.WaitForOutput("scanned true"));
            return log;
        }

        [Fact]
        public void A_StartViewActionScansOnlyFromReset()
        {
            using (var program = new RunningProgram())
            {
                // The template holds JavaScript braces, so the label goes in by Replace, because
                // string.Format would reject those braces. The first doAction, on the freshly
                // started program, reports true; the second reports false, since the start view no
                // longer scans once it has left its reset state.
                const string doAction = "js app.getInitialViewModel().doAction(function (ok) { console.log('{0} ' + ok); }, function (e) { console.log('{0} ' + e); })";
                program.Send(doAction.Replace("{0}", "first"));
                Assert.True(program.WaitForOutput("first true"));
                program.Send(doAction.Replace("{0}", "second"));
                Assert.True(program.WaitForOutput("second false"));
            }
        }

        [Fact]
        public void B_BehindTheGateAFixAsksForAnAccountThenDeletesOnlyCheckedItems()
        {
            var home = PlantJunk();
            ScanInFindFix();
            // Unlicensed, the grid is read-only: the uncheck is the licensed user's, behind the gate.
            var service = MainApp.AutoCleanupService;
            // OnMain runs the lookup on the main thread and finds the log among the default node
            // manager's roots by name. The toggle must report true, and because the log later
            // survives the clean, this toggle unchecks an item the scan had checked.
            var log = OnMain(() => service.DefaultNodeManager.Roots.First(n => n.Info.Name == "app.log"));
            Assert.True(OnMain(() => log.ToggleCheckStateAsync()).Result);

            // The account edition asks for an account before it fixes.
            Js("app.getAuthenticationManager().logOffAsync(function () {}, function () {})");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            // Counts authentication requests in a script global, so the refused Clean can be shown
            // to have asked exactly once.
            Js("window.asked = 0; app.onAuthenticationRequested.connect(function () { asked++; });");
            // While logged off, Clean returns false and removes nothing, as the cache folder still
            // on disk shows.
            Assert.False(Clean("result"));
            Assert.Equal("1", Js("String(asked)"));
            Assert.True(Directory.Exists(Path.Combine(home, "Library", "Caches", "com.app.one")));
            SignUp();

            // After sign-up the same result view fixes. The checked cache folder goes and the
            // unchecked log stays, so the fixed count is 1.
            Assert.True(Clean("result"));
            Assert.False(Directory.Exists(Path.Combine(home, "Library", "Caches", "com.app.one")));
            Assert.True(File.Exists(Path.Combine(home, "Library", "Logs", "app.log")));
            var info = Js("result.getUpdateInfo()");
            Assert.Contains("\"cleaningFixedIssueCount\":1", info);
            Assert.Contains("\"cleaningIssueCount\":1", info);
        }

        [Fact]
        public void C_WithoutLicenceTheFixStopsAtTheTrialLimit()
        {
            using (var program = new RunningProgram())
            {
                var log = PlantLogAndScan(program);
                // The trial-limit handler is connected before the press, so that its line can
                // print first. The expected output "trial limit\npressed true" needs the event to
                // come before the press callback, and the surviving log shows that the unlicensed
                // fix removed nothing.
                program.Send("js var v = app.currentViewModel(); v.onTrialIssueLimitExceeded.connect(function () { console.log('trial limit'); });" +
                    " v.performMainButtonAction(function (ok) { console.log('pressed ' + ok); })");
                Assert.True(program.WaitForOutput("trial limit\npressed true"));
                Assert.True(File.Exists(log));
            }
        }

        [Fact]
        public void D_ScanFindsThePlantedCachesAndLogsInTheResultGrids()
        {
            PlantJunk();
            ScanInFindFix();

            // 5000 + 1234 = 6234 bytes, and 6234 / 1024 ≈ 6.09, shown as "6.1 KB"; the count of 2
            // is the cache folder and the log.
            var info = Js("result.getUpdateInfo()");
            Assert.Contains("\"cleaningIssueCount\":2", info);
            Assert.Contains("\"cleaningIssueSize\":\"6.1 KB\"", info);
            Assert.Contains("\"lastScanDateTimeUtcTicks\":", info);
            Assert.Equal(FindFixResultResources.ExcellentPointImagePath + "|" + FindFixResultResources.ExcellentEmotionImagePath,
                Js("var i = JSON.parse(result.getInitialInfo()); i.excellentPointImage + '|' + i.excellentEmotionImage"));
            // Both planted items land in the first grid, while the second grid stays an empty
            // array. Await returns the JSON that the callback assigns to r.
            var cleaning = Await("result.getNodeManager('firstGrid').getItemsAsync('firstGrid', function (json) { r = json; }, function (e) { r = e; })");
            Assert.Contains("\"name\":\"com.app.one\"", cleaning);
            Assert.Contains("\"size\":5000", cleaning);
            Assert.Contains("\"name\":\"app.log\"", cleaning);
            Assert.Contains("\"size\":1234", cleaning);
            Assert.Equal("[]", Await("result.getNodeManager('secondGrid').getItemsAsync('secondGrid', function (json) { r = json; }, function (e) { r = e; })"));
        }

        [Fact]
        public void E_SystemStatusNamesTheLevelOfTheIssues()
        {
            // Each level plants one cache file: 1000 bytes; 500L << 20 = 524,288,000 bytes; 900L
            // << 20 = 943,718,400 bytes. These are expected to read Excellent, Medium and Serious.
            foreach (var level in new[] { new { Size = 1000L, Text = "Excellent" }, new { Size = 500L << 20, Text = "Medium" }, new { Size = 900L << 20, Text = "Serious" } })
            {
                var home = UseHome();
                // Between the scans the results are fixed, and the fix asks for an account.
                if (Js("String(app.isLoggedOn())") == "false")
                    SignUp();
                Directory.CreateDirectory(Path.Combine(home, "Library", "Caches"));
                // SetLength gives the file its size without the test writing any data.
                using (var file = File.Create(Path.Combine(home, "Library", "Caches", "big.cache")))
                    file.SetLength(level.Size);
                ScanInFindFix();
                // System Status is read right after the Find & Fix scan, so it names the level of
                // that scan's issues.
                Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem'))");
                Assert.Contains("\"totalStatusText\":\"" + level.Text + "\"", Js("app.currentViewModel().getUpdateInfo()"));
            }
        }

        [Fact]
        public void F_TheScanAndChatScreensSendTheirTexts()
        {
            // The scan and chat view models come straight from the Find & Fix switcher, so their
            // initial info is read without running a scan.
            var findFix = OnMain(() => App.Switchers.First(s => s.MenuItemId == MenuItemId.FindFix));
            Expose(OnMain(() => findFix.GetViewModel(ViewModelType.FindFixScan)), "scanScreen");
            Expose(OnMain(() => findFix.GetViewModel(ViewModelType.FindFixChat)), "chatScreen");

            Js("window.scan = JSON.parse(scanScreen.getInitialInfo()); window.chat = JSON.parse(chatScreen.getInitialInfo());");
            Assert.Equal(FindFixScanResources.Title + "|" + FindFixScanResources.TimeTitle + "|" + FindFixScanResources.PercentTitle, Js("[scan.title, scan.timeTitle, scan.percentTitle].join('|')"));
            // The scan screen lists exactly four steps; index 3 is the last one and must match the
            // resources numbered 4.
            Assert.Equal("4", Js("String(scan.steps.length)"));
            Assert.Equal(FindFixScanResources.StepName4 + "|" + FindFixScanResources.StepDescription4 + "|" + FindFixScanResources.StepImage4,
                Js("[scan.steps[3].name, scan.steps[3].description, scan.steps[3].image].join('|')"));
            Assert.Equal(FindFixChatInitialInfoResources.TimeTitle + "|" + AssistantInfoResources.SupportName + "|" + AssistantInfoResources.Degree,
                Js("[chat.timerText, chat.bot.name, chat.bot.degree].join('|')"));
        }

        [Fact]
        public void G_InP3WithTwoCirclesSystemStatusIsInTheMenuAndReadsTheScan()
        {
            // The extra settings start the program as product P3 with the TwoCircles status style,
            // the case in which System Status must appear in the menu.
            using (var program = new RunningProgram("<setting name=\"InternalProductName\" value=\"P3\"/><setting name=\"SystemStatusStyle\" value=\"TwoCircles\"/>"))
            {
                PlantLogAndScan(program);
                program.Send("js app.selectMenuItem(app.menuItem('systemStatusMenuItem')); console.log('status ' + app.currentViewModel().getUpdateInfo())");
                // "status {" waits for the JSON line. The last line starting with "status " is
                // then searched for a cleaning count of 1, the log that PlantLogAndScan put in.
                Assert.True(program.WaitForOutput("status {"));
                Assert.Contains("\"cleaningCount\":\"1\"", program.Output.Split('\n').Last(l => l.StartsWith("status ")));
            }
        }
    }
}
