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
        static string PlantJunk()
        {
            var home = UseHome();
            Directory.CreateDirectory(Path.Combine(home, "Library", "Caches", "com.app.one"));
            File.WriteAllBytes(Path.Combine(home, "Library", "Caches", "com.app.one", "cache.db"), new byte[5000]);
            Directory.CreateDirectory(Path.Combine(home, "Library", "Logs"));
            File.WriteAllBytes(Path.Combine(home, "Library", "Logs", "app.log"), new byte[1234]);
            return home;
        }

        static void ShowFindFixResult()
        {
            Js("app.selectMenuItem(app.menuItem('findFixMenuItem')); window.result = app.currentViewModel();");
            Assert.Equal("findFixResult", Js("result.id()"));
        }

        [Fact]
        public void A_StartViewActionScansOnlyFromReset()
        {
            UseHome();
            var service = MainApp.AutoCleanupService;
            var wasReset = OnMain(() => service.State == ServiceState.Reset);
            var first = Await("app.getInitialViewModel().doAction(function (ok) { r = ok; }, function (e) { r = e; })");
            Assert.Equal(wasReset ? "true" : "false", first);
            WaitFor(() => OnMain(() => service.State) != ServiceState.Updating);
            Assert.Equal("false", Await("app.getInitialViewModel().doAction(function (ok) { r = ok; }, function (e) { r = e; })"));
        }

        [Fact]
        public void B_ScanFindsThePlantedCachesAndLogsInTheResultGrids()
        {
            PlantJunk();
            Rescan(MainApp.AutoCleanupService);
            ShowFindFixResult();

            var info = Js("result.getUpdateInfo()");
            Assert.Contains("\"cleaningIssueCount\":2", info);
            Assert.Contains("\"cleaningIssueSize\":\"6.1 KB\"", info);
            Assert.Contains("\"lastScanDateTimeUtcTicks\":", info);
            var cleaning = Await("result.getNodeManager('firstGrid').getItemsAsync('firstGrid', function (json) { r = json; }, function (e) { r = e; })");
            Assert.Contains("\"name\":\"com.app.one\"", cleaning);
            Assert.Contains("\"size\":5000", cleaning);
            Assert.Contains("\"name\":\"app.log\"", cleaning);
            Assert.Contains("\"size\":1234", cleaning);
            Assert.Equal("[]", Await("result.getNodeManager('secondGrid').getItemsAsync('secondGrid', function (json) { r = json; }, function (e) { r = e; })"));
        }

        [Fact]
        public void C_WithoutLicenceTheFixStopsAtTheTrialLimit()
        {
            var home = PlantJunk();
            Rescan(MainApp.AutoCleanupService);
            ShowFindFixResult();
            Js("window.limit = 0; result.onTrialIssueLimitExceeded.connect(function () { limit++; });");

            Assert.Equal("true", Await("result.performMainButtonAction(function (ok) { r = ok; })"));
            Assert.Equal("1", Js("String(limit)"));
            Assert.True(File.Exists(Path.Combine(home, "Library", "Logs", "app.log")));
        }

        [Fact]
        public void D_BehindTheGateAFixDeletesOnlyCheckedItemsAndCountsThem()
        {
            var home = PlantJunk();
            Rescan(MainApp.AutoCleanupService);
            ShowFindFixResult();
            var service = MainApp.AutoCleanupService;
            var fixedBefore = OnMain(() => service.GetIssues().TotalFixedCount);
            var log = OnMain(() => service.DefaultNodeManager.Roots.First(n => n.Info.Name == "app.log"));
            Assert.True(OnMain(() => log.ToggleCheckStateAsync()).Result);

            Clean(service);
            Assert.False(Directory.Exists(Path.Combine(home, "Library", "Caches", "com.app.one")));
            Assert.True(File.Exists(Path.Combine(home, "Library", "Logs", "app.log")));
            var info = Js("result.getUpdateInfo()");
            Assert.Contains("\"cleaningFixedIssueCount\":", info);
            Assert.Contains("\"totalFixedIssueCount\":" + (fixedBefore + 1), info);
            Assert.Contains("\"cleaningIssueCount\":1", info);
        }

        [Fact]
        public void E_SystemStatusNamesTheLevelOfTheIssues()
        {
            foreach (var level in new[] { new { Size = 1000L, Text = "Excellent" }, new { Size = 500L << 20, Text = "Medium" }, new { Size = 900L << 20, Text = "Serious" } })
            {
                var home = UseHome();
                Directory.CreateDirectory(Path.Combine(home, "Library", "Caches"));
                using (var file = File.Create(Path.Combine(home, "Library", "Caches", "big.cache")))
                    file.SetLength(level.Size);
                Rescan(MainApp.AutoCleanupService);
                Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem'))");
                Assert.Contains("\"totalStatusText\":\"" + level.Text + "\"", Js("app.currentViewModel().getUpdateInfo()"));
            }
        }

        [Fact]
        public void F_TheScanAndChatScreensSendTheirTexts()
        {
            var findFix = OnMain(() => App.Switchers.First(s => s.MenuItemId == MenuItemId.FindFix));
            Expose(OnMain(() => findFix.GetViewModel(ViewModelType.FindFixScan)), "scanScreen");
            Expose(OnMain(() => findFix.GetViewModel(ViewModelType.FindFixChat)), "chatScreen");

            Js("window.scan = JSON.parse(scanScreen.getInitialInfo()); window.chat = JSON.parse(chatScreen.getInitialInfo());");
            Assert.Equal(FindFixScanResources.Title + "|" + FindFixScanResources.TimeTitle + "|" + FindFixScanResources.PercentTitle, Js("[scan.title, scan.timeTitle, scan.percentTitle].join('|')"));
            Assert.Equal("4", Js("String(scan.steps.length)"));
            Assert.Equal(FindFixScanResources.StepName4 + "|" + FindFixScanResources.StepDescription4 + "|" + FindFixScanResources.StepImage4,
                Js("[scan.steps[3].name, scan.steps[3].description, scan.steps[3].image].join('|')"));
            Assert.Equal(FindFixChatInitialInfoResources.TimeTitle + "|" + AssistantInfoResources.SupportName + "|" + AssistantInfoResources.Degree,
                Js("[chat.timerText, chat.bot.name, chat.bot.degree].join('|')"));
        }

        [Fact]
        public void G_InP3WithTwoCirclesSystemStatusIsInTheMenuAndReadsTheScan()
        {
            using (var program = new RunningProgram("<setting name=\"InternalProductName\" value=\"P3\"/><setting name=\"SystemStatusStyle\" value=\"TwoCircles\"/>"))
            {
                Directory.CreateDirectory(Path.Combine(program.Home, "Library", "Logs"));
                File.WriteAllBytes(Path.Combine(program.Home, "Library", "Logs", "app.log"), new byte[1234]);
                program.Send("js app.currentViewModel().performMainButtonAction(function (ok) { console.log('scanned ' + ok); })");
                Assert.True(program.WaitForOutput("scanned true"));
                program.Send("js app.selectMenuItem(app.menuItem('systemStatusMenuItem')); console.log('status ' + app.currentViewModel().getUpdateInfo())");
                Assert.True(program.WaitForOutput("status {"));
                Assert.Contains("\"cleaningCount\":\"1\"", program.Output.Split('\n').Last(l => l.StartsWith("status ")));
            }
        }
    }
}
