/*
 * Walks the antivirus tool through its states by pressing its single main button from script.
 * Without a licence the button opens the purchase link; after a simulated purchase it installs the
 * engine, scans, stops and cleans. All tests share the program's AntivirusService, and
 * ByNameOrderer runs them in the A-to-D order of their names. D copes with the engine being
 * installed or not, and presses once more if it is not.
 */
using System.IO;
using MacCleaner2.Jsvm;
using McModel.LiteModel;
using MonoMac.Foundation;
using Util.Statistics;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The antivirus: its entitlement, the engine install, the scan, the stop and the clean; in the order of the names.</summary>
    [TestCaseOrderer("MacCleaner2.Tests.ByNameOrderer", "MacCleaner2.Tests")]
    public class AntivirusTests
    {
        /// <summary>
        /// The standard EICAR antivirus test string, 68 characters long, which scanners flag
        /// without it being harmful. Test C expects exactly this size.
        /// </summary>
        const string Eicar = @"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*";

        static AntivirusService Service => MainApp.AntivirusService;

        /// <summary>
        /// Presses the main button and returns, as text, the ok value the action passes to its
        /// callback.
        /// </summary>
        static string Press()
        {
            return Await("antivirusMain.performMainButtonAction(function (ok) { r = ok; })");
        }

        [Fact]
        public void A_WithoutTheLicenceTheButtonOpensTheBuyLink()
        {
            UseHome();
            Tool(MenuItemId.Antivirus, ViewModelType.AntivirusMain);
            // Without the licence the button reads Activate.
            Assert.Equal("Activate", Js("antivirusMain.getMainButtonLabel()"));

            Assert.Equal("true", Press());
            // The opened purchase link can be seen only through the statistics file, which is
            // polled for the LinkInNewWindowOpened event.
            WaitFor(() => File.Exists(AppStatistics.FilePath) && File.ReadAllText(AppStatistics.FilePath).Contains("LinkInNewWindowOpened"));
            Assert.Contains("buy.vendor.example", File.ReadAllText(AppStatistics.FilePath));
            Assert.False(OnMain(() => Service.ActivationService.IsActivated));
        }

        [Fact]
        public void B_AMissingSignatureFileRaisesTheNotification()
        {
            UseHome();
            OnMain(() => Service.ActivationService.SimulatePurchaseForTest());
            Tool(MenuItemId.Antivirus, ViewModelType.AntivirusMain);
            // Answers any confirmation at once and records its dialog type, so the press is not
            // left waiting on a dialog.
            Js("window.notified = ''; app.onConfirmationRequested.connect(function (c) { notified = c.getDialogType(); c.ok(); });");
            var shipped = Path.Combine(NSBundle.MainBundle.ResourcePath, "Antivirus", "signatures.txt");
            // Moving the shipped signatures aside makes the install fail. finally puts the file
            // back so later tests can install.
            File.Move(shipped, shipped + ".away");
            try
            {
                Assert.Equal("Download Antivirus", Js("antivirusMain.getMainButtonLabel()"));
                // The failed install makes the press report false and leaves the service
                // NotInstalled.
                Assert.Equal("false", Press());
                WaitFor(() => Js("notified") != "");
                Assert.Equal("Notification", Js("notified"));
                Assert.Equal(ServiceInstallationState.NotInstalled, OnMain(() => Service.ServiceInstallationState));
            }
            finally
            {
                File.Move(shipped + ".away", shipped);
            }
        }

        [Fact]
        public void C_AfterInstallingTheScanFindsTheTestVirusAndTheCleanDeletesIt()
        {
            var home = UseHome();
            OnMain(() => Service.ActivationService.SimulatePurchaseForTest());
            var virus = Path.Combine(home, "Downloads", "eicar.com");
            Directory.CreateDirectory(Path.GetDirectoryName(virus));
            File.WriteAllText(virus, Eicar);
            // A harmless file beside the test virus checks that the clean removes only the
            // detection.
            File.WriteAllText(Path.Combine(home, "Downloads", "clean.txt"), "nothing here");
            Tool(MenuItemId.Antivirus, ViewModelType.AntivirusMain);

            // With the licence, the first press installs the engine, and the button then offers
            // the scan.
            Assert.Equal("true", Press());
            Assert.Equal(ServiceInstallationState.Installed, OnMain(() => Service.ServiceInstallationState));
            Assert.Equal("Start Scan", Js("antivirusMain.getMainButtonLabel()"));
            Assert.Equal("true", Press());
            WaitFor(() => OnMain(() => Service.State) == ServiceState.Completed);
            var info = Js("antivirusMain.getUpdateInfo()");
            Assert.Contains("\"infectedFiles\":1", info);
            // 68 is the byte length of the Eicar text, written without a trailing newline, so the
            // reported size covers exactly that one file.
            Assert.Contains("\"infectedFilesSize\":68", info);

            Assert.True(Clean("antivirusMain"));
            Assert.False(File.Exists(virus));
            Assert.True(File.Exists(Path.Combine(home, "Downloads", "clean.txt")));
        }

        [Fact]
        public void D_StopScanEndsTheScanEarly()
        {
            var home = UseHome();
            OnMain(() => Service.ActivationService.SimulatePurchaseForTest());
            // 40 folders of 100 files give 4000 small files, enough to make the scan long enough
            // to stop part-way.
            for (int d = 0; d < 40; d++)
            {
                var dir = Directory.CreateDirectory(Path.Combine(home, "many", d.ToString())).FullName;
                for (int f = 0; f < 100; f++)
                    File.WriteAllText(Path.Combine(dir, f + ".txt"), "file " + d + "/" + f);
            }
            Tool(MenuItemId.Antivirus, ViewModelType.AntivirusMain);
            // Installs the engine only if an earlier test has not already done so.
            if (Js("antivirusMain.getMainButtonLabel()") == "Download Antivirus")
                Assert.Equal("true", Press());

            // Starts the scan without waiting for its callback, so the button can be pressed again
            // while the scan runs.
            Js("antivirusMain.performMainButtonAction(function (ok) { window.scanned = ok; })");
            Assert.Equal("Stop Scan", Js("antivirusMain.getMainButtonLabel()"));
            Assert.Equal("true", Press());
            // Stopping ends in Completed with fewer than all 4000 files scanned.
            Assert.Equal(ServiceState.Completed, OnMain(() => Service.State));
            Assert.True(OnMain(() => Service.AntivirusInfo.ScannedFiles) < 4000);
        }
    }
}
