/*
 * Runs MacCleaner2.exe as a separate mono process and checks its window, quit, tray, activity and
 * connectivity behaviour from outside. RunningProgram copies the test output's assemblies and
 * Contents tree into a private bundle, optionally writes Settings.xml, and gives the process its
 * own HOME. It collects standard output line by line, while tests send commands on standard input
 * and wait for expected lines or for files under that HOME. The exit popup check, the page-load
 * delegate and system information use the in-process ProgramHost instead. Disposing a
 * RunningProgram kills the process and deletes its folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using MacCleaner2.Jsvm;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.WebKit;
using Util.IO;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The program run as a person runs it: mono MacCleaner2.exe, driven by lines on its standard input.</summary>
    sealed class RunningProgram : IDisposable
    {
        readonly Process _process;
        /// <summary>
        /// Every line of standard output, appended from the reader's thread; each access locks this
        /// list.
        /// </summary>
        readonly List<string> _output = new List<string>();
        /// <summary>
        /// The temporary folder holding both the bundle and the home, deleted in Dispose.
        /// </summary>
        readonly string _root;

        public RunningProgram(string settings = null, bool offline = false)
        {
            var root = _root = Path.Combine(Path.GetTempPath(), "mc2-run-" + Guid.NewGuid().ToString("N"));
            var bundle = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
            Home = Directory.CreateDirectory(Path.Combine(root, "home")).FullName;
            var source = AppDomain.CurrentDomain.BaseDirectory;
            // Top-level assemblies and config files are copied first, then the Contents tree with
            // its relative paths kept. TrimStart covers a base directory given with or without a
            // trailing slash.
            foreach (var file in Directory.GetFiles(source).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config")))
                File.Copy(file, Path.Combine(bundle, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(source, "Contents"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(bundle, file.Substring(source.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Given settings overwrite the bundle's Settings.xml, wrapped in one settings element,
            // so callers pass only setting elements.
            if (settings != null)
                File.WriteAllText(Path.Combine(bundle, "Contents", "Resources", "Settings.xml"), "<settings>" + settings + "</settings>");
            // Offline, sh -c receives the executable path as $0, mounts sysfs and then execs mono
            // on it. No new process is forked, so Id still names the program for nsenter later.
            var exe = Path.Combine(bundle, "MacCleaner2.exe");
            // Offline: a network namespace of its own, with /sys showing that namespace's interfaces.
            var info = new ProcessStartInfo(offline ? "unshare" : "mono",
                (offline ? "-n -m -- sh -c \"mount -t sysfs sysfs /sys && exec mono \\\"$0\\\"\" " : "") + "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // HOME points at the private home, so the files AppFile names land inside the test's
            // folder.
            info.EnvironmentVariables["HOME"] = Home;
            _process = Process.Start(info);
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_output) _output.Add(e.Data); };
            // Standard error is read and discarded so that its pipe cannot fill up and stall the
            // program.
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Lines beginning with "view " name the view shown, as the tray test reads them; the
            // first such line marks the page as loaded.
            Assert.True(WaitForOutput("view "), "The page did not load.");
        }

        public string Home { get; private set; }

        /// <summary>A file the program keeps in ~/Library/Application Support/MacCleaner2.</summary>
        public string AppFile(string name)
        {
            return Path.Combine(Home, "Library", "Application Support", "MacCleaner2", name);
        }

        public int Id { get { return _process.Id; } }

        /// <summary>
        /// Lines are joined with \n, so a multi-line text given to WaitForOutput matches only
        /// consecutive lines in that order.
        /// </summary>
        public string Output { get { lock (_output) return string.Join("\n", _output); } }

        public void Send(string line)
        {
            _process.StandardInput.WriteLine(line);
            _process.StandardInput.Flush();
        }

        public bool WaitForOutput(string text, int timeoutMs = 20000)
        {
            var limit = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!Output.Contains(text))
            {
                // Output is checked once more after exit, because the last lines can arrive after
                // HasExited turns true.
                if (DateTime.UtcNow > limit || _process.HasExited && !Output.Contains(text))
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public bool HasExited(int timeoutMs)
        {
            return _process.WaitForExit(timeoutMs);
        }

        public int ExitCode { get { return _process.ExitCode; } }

        public void Dispose()
        {
            // Killing first lets WaitForExit return, and the folder is deleted only once the
            // process can no longer write into it.
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
            Directory.Delete(_root, true);
        }
    }

    /// <summary>Quit, hide with the exit popup, activity, connectivity and system information.</summary>
    public class WindowTests
    {
        [Fact]
        public void QuitEndsTheProgram()
        {
            using (var program = new RunningProgram())
            {
                // Nothing sent after Quit may run: the console line never appears and the exit
                // code is 0.
                program.Send("menu Quit MacCleaner2");
                program.Send("js console.log('still running')");
                Assert.True(program.HasExited(20000));
                Assert.Equal(0, program.ExitCode);
                Assert.DoesNotContain("still running", program.Output);
                // The quit is also recorded as a tab-separated line in statistics.log under the
                // program's home.
                var statistics = File.ReadAllText(program.AppFile("statistics.log"));
                Assert.Contains("UserActionProcessed\tQuit", statistics);
            }
        }

        [Fact]
        public void HideAsksTheExitPopupOnlyWhenItsConditionsHold()
        {
            UseHome();
            // In the in-process program, the close action asks for no exit popup, and its task
            // yields false.
            Assert.False(OnMain(() => App.AskForExitPopupAsync("close")).Result);

            var settings = "<setting name=\"InternalProductName\" value=\"P3\"/><setting name=\"SystemStatusStyle\" value=\"ThreeSliders\"/><setting name=\"AskForExit\" value=\"true\"/>";
            using (var program = new RunningProgram(settings))
            {
                program.Send("menu Hide MacCleaner2");
                // Hide waits on the page: the program is not hidden until the confirmation request
                // is answered through cancel.
                Assert.True(program.WaitForOutput("onConfirmationRequested"));
                Assert.DoesNotContain("[app] hidden", program.Output);
                program.Send("js last.onConfirmationRequested.cancel()");
                Assert.True(program.WaitForOutput("[app] hidden"));
            }
        }

        [Fact]
        public void TheTrayAgentsMessagesSelectToolsScanAndSetTheStartViewAndNagFlags()
        {
            using (var program = new RunningProgram("<setting name=\"InternalProductName\" value=\"P3\"/>"))
            {
                program.Send("tray SelectTrashCleaner true");
                Assert.True(program.WaitForOutput("view trashIntro"));
                program.Send("tray SelectUninstaller");
                Assert.True(program.WaitForOutput("view uninstallerIntro"));
                program.Send("tray SelectAutoCleanup");
                Assert.True(program.WaitForOutput("onSelectedMenuItemChanged findFixMenuItem"));
                program.Send("js console.log('start view ' + app.shouldShowStartView())");
                program.Send("tray HideStartView");
                program.Send("js console.log('start view ' + app.shouldShowStartView())");
                // shouldShowStartView is read before and after HideStartView. The joined output
                // must show true, the event, then false on consecutive lines.
                Assert.True(program.WaitForOutput("start view true\nonHideStartView [object Object]\nstart view false"));
                program.Send("tray ShowNagPAFunnel");
                program.Send("js console.log('nag ' + app.getShowNagPAFunnel())");
                Assert.True(program.WaitForOutput("onShowNagPAFunnel [object Object]\nnag true"));
                program.Send("tray StartAutomaticScan");
                Assert.True(program.WaitForOutput("view findFixResult"));
            }
        }

        [Fact]
        public void InAQASessionTheDebugMenuSendsTheTrayAgentATestMessage()
        {
            using (var program = new RunningProgram("<setting name=\"IsQASession\" value=\"true\"/>"))
            {
                program.Send("menu __SendGSMsgToTray__");
                var log = program.AppFile("MacCleaner2.log");
                // The message is looked for in MacCleaner2.log under the program's home, and the
                // file is reread until the line appears.
                WaitFor(() => File.ReadAllText(log).Contains("Message to the tray agent (stand-in): TestMessage"));
            }
        }

        [Fact]
        public void TheStateFileCarriesTheWindowNumberAndFollowsTheAppsActivity()
        {
            using (var program = new RunningProgram())
            {
                var state = program.AppFile("TaldaNoWS");
                // Byte 0 of TaldaNoWS holds the MainWindowStates flags and bytes 1 to 8 hold a
                // 64-bit window number; an active window sets both Active and EverActive.
                WaitFor(() => File.ReadAllBytes(state)[0] == (byte)(MainWindowStates.Active | MainWindowStates.EverActive));
                var number = BitConverter.ToUInt64(File.ReadAllBytes(state), 1);
                Assert.NotEqual(0UL, number);
                program.Send("deactivate");
                // After deactivation only EverActive stays set, and the window number must not
                // change.
                WaitFor(() => File.ReadAllBytes(state)[0] == (byte)MainWindowStates.EverActive);
                Assert.Equal(number, BitConverter.ToUInt64(File.ReadAllBytes(state), 1));
                program.Send("activate");
                WaitFor(() => File.ReadAllBytes(state)[0] == (byte)(MainWindowStates.Active | MainWindowStates.EverActive));
            }
        }

        [Fact]
        public void TheTitleStripMovesTheWindowByDragAndZoomsItByDoubleClick()
        {
            using (var program = new RunningProgram())
            {
                // The drag runs from 10,670 to 110,675, a move of 100 and 5, which is the origin
                // the window must report.
                program.Send("drag 10 670 110 675");
                Assert.True(program.WaitForOutput("[window] origin: 100 5"));
                program.Send("click 10 670");
                // A single click must not zoom, but a double click must. The screenshot command
                // comes after both, so its file marks the point after which zoom lines are
                // counted.
                program.Send("click 10 670 2");
                program.Send("menu Take Screenshot");
                var desktop = Path.Combine(program.Home, "Desktop");
                WaitFor(() => Directory.Exists(desktop) && Directory.GetFiles(desktop).Length == 1);
                Assert.Equal(1, program.Output.Split('\n').Count(line => line.StartsWith("[window] zoomed")));
                var png = File.ReadAllBytes(Directory.GetFiles(desktop).Single());
                // Bytes 16 to 23 of a PNG are the IHDR width and height as big-endian 32-bit
                // integers, compared here with the expected screenshot size.
                Assert.Equal(new byte[] { 0, 0, 5, 160, 0, 0, 3, 110 }, png.Skip(16).Take(8));
            }
        }

        [Fact]
        public void AFailedPageLoadReportsTheUrlThatFailedAndNoHttpStatus()
        {
            var missing = NSUrl.FromFilename(Path.Combine(UseHome(), "missing", "index.html"));
            // The main controller's frame load delegate is attached to a new WebView, so that
            // view's failed load of a missing file URL is reported into the main page.
            var loadDelegate = OnMain(() => ((MainWindow)NSApplication.SharedApplication.MainWindow).WindowController.GetWebFrameLoadDelegate(null));
            OnMain(() => new WebView { FrameLoadDelegate = loadDelegate }.MainFrame.LoadRequest(new NSUrlRequest(missing)));
            WaitFor(() => Js("String(last.on_WebFrame_LoadError && last.on_WebFrame_LoadError.RequestUrl)") == missing.AbsoluteString);
            // A file URL brings no HTTP response, so HttpStatus is null.
            Assert.Equal("null", Js("String(last.on_WebFrame_LoadError.HttpStatus)"));
        }

        [Fact]
        public void ConnectivityFollowsTheMachinesNetwork()
        {
            using (var program = new RunningProgram(offline: true))
            {
                Action<string> link = command =>
                {
                    // nsenter joins the program's network namespace by its pid, so these ip
                    // commands change the interfaces the program sees.
                    using (var ip = Process.Start("nsenter", "-t " + program.Id + " -n sh -c \"" + command + "\""))
                        ip.WaitForExit();
                };
                program.Send("js console.log('online: ' + app.isInternetConnected())");
                Assert.True(program.WaitForOutput("online: false"));
                // A veth pair with both ends up gives the namespace a live interface, and the
                // program must then report that it is online.
                link("ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up");
                Assert.True(program.WaitForOutput("onInternetConnectionStateToggled true"));
                program.Send("js console.log('online now: ' + app.isInternetConnected())");
                Assert.True(program.WaitForOutput("online now: true"));

                // Find & Fix shows the no-internet window on its chat and result screens only.
                var log = program.AppFile("MacCleaner2.log");
                // Deleting v0 also removes its peer v1, taking the namespace offline again; on the
                // start screen no NoInternet window may open.
                link("ip link del v0");
                Assert.True(program.WaitForOutput("onInternetConnectionStateToggled false"));
                Assert.DoesNotContain("NoInternet window is opened", File.ReadAllText(log));
                // The main button moves Find & Fix to its chat screen, where losing the network
                // again must open the NoInternet window.
                program.Send("js app.currentViewModel().performMainButtonAction(function (ok) { console.log('scanned ' + app.currentViewModel().id()); })");
                Assert.True(program.WaitForOutput("scanned findFixChat"));
                link("ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up");
                // Two true toggles are counted, because the first one is already in the output.
                WaitFor(() => program.Output.Split('\n').Count(line => line == "onInternetConnectionStateToggled true") == 2);
                link("ip link del v0");
                WaitFor(() => File.ReadAllText(log).Contains("NoInternet window is opened"));
            }
        }

        [Fact]
        public void SystemInfoComesFromSystemProfilerAndAFailureRejects()
        {
            UseHome();
            var info = Await("app.getSystemInfo(function (text) { r = text; }, function (e) { r = 'rejected: ' + e; })");
            Assert.Contains("Hardware:", info);
            Assert.Contains("Total Number of Cores:", info);

            // A second new home holds a fake system_profiler that exits with status 3. Putting its
            // folder first on PATH makes the program run it instead of the real one.
            var tools = Directory.CreateDirectory(Path.Combine(UseHome(), "tools")).FullName;
            File.WriteAllText(Path.Combine(tools, "system_profiler"), "#!/bin/sh\nexit 3\n");
            using (var chmod = Process.Start("chmod", "+x \"" + Path.Combine(tools, "system_profiler") + "\""))
                chmod.WaitForExit();
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", tools + ":" + path);
            try
            {
                var mainApp = MainApp;
                // A new MCJsApplication is published under its own name, so this call runs on a
                // separate instance.
                Expose(OnMain(() => new MCJsApplication(mainApp)), "freshApp");
                Assert.Equal("rejected: Failed to get system info via system_profiler.",
                    Await("freshApp.getSystemInfo(function (text) { r = text; }, function (e) { r = 'rejected: ' + e; })"));

                // A system_profiler that hangs is ended after 15 s, with the children it started.
                File.WriteAllText(Path.Combine(tools, "system_profiler"), "#!/bin/sh\nsleep 25\necho late\n");
                Expose(OnMain(() => new MCJsApplication(mainApp)), "slowApp");
                var watch = Stopwatch.StartNew();
                Assert.Equal("rejected: Failed to get system info via system_profiler.",
                    Await("slowApp.getSystemInfo(function (text) { r = text; }, function (e) { r = 'rejected: ' + e; })"));
                // The range of 14 to 20 s shows that the call was ended near the 15 s limit, not
                // after the script's 25 s sleep.
                Assert.InRange(watch.Elapsed.TotalSeconds, 14, 20);
            }
            finally
            {
                // PATH belongs to the whole test process, so it is restored even when an assertion
                // fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
