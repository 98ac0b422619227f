/*
 * Exercises activation and the app's URL scheme from outside. Activation is driven through script,
 * while Open delivers a URL as the system does, by sending the GetURL handler to the app delegate
 * on the main thread. Results are read from script values and from the lines the app writes to its
 * statistics file.
 */
using System.IO;
using System.Linq;
using MacCleaner2.Resources;
using MonoMac.AppKit;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;
using Util.Statistics;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The licence: the refused activation, the buy link and the app's URL scheme.</summary>
    public class LicenceTests
    {
        /// <summary>The system hands the app a URL of its scheme, as the GetURL Apple event does.</summary>
        static void Open(string url)
        {
            // The URL goes into the event as a nested descriptor, and the handler's selector is
            // sent with an empty reply descriptor.
            var evt = new NSAppleEventDescriptor();
            evt.InsertDescriptor(new NSAppleEventDescriptor(url));
            OnMain(() => SelectorDispatch.Send(NSApplication.SharedApplication.Delegate, "handleGetURLEvent:withReplyEvent:", evt, new NSAppleEventDescriptor()));
        }

        static int Lines(string text)
        {
            // Counts the statistics lines that hold the text. A missing file counts as 0, so a
            // wait can start before the app has written anything.
            return File.Exists(AppStatistics.FilePath) ? File.ReadAllLines(AppStatistics.FilePath).Count(l => l.Contains(text)) : 0;
        }

        [Fact]
        public void EveryCodeIsRefusedAndTheLicenceStaysTrial()
        {
            UseHome();
            Js("window.w = app.modalWindow('activation'); w.onError.connect(function (e) { r = e; });");
            // The window and the activation manager each refuse the same code with their own
            // message, and neither changes the Trial licence.
            Assert.Equal(ActivationWindowResources.ActivationCodeIsNotValid, Await("w.activate('AAAA-BBBB-CCCC')"));
            Assert.Equal(ActivationManagerResources.InvalidActivationCode,
                Await("app.getActivationManager().activateAsync(function () { r = 'activated'; }, function (e) { r = e; }, 'AAAA-BBBB-CCCC')"));
            Assert.Equal("Trial", Js("app.getLicenseStatus()"));
            Assert.Equal("false", Js("String(app.isActivated())"));
        }

        [Fact]
        public void AnEmptyCodeIsRequired()
        {
            UseHome();
            Js("window.w = app.modalWindow('activation'); w.onError.connect(function (e) { r = e; });");
            // A code of only spaces counts as empty in the window, while the manager call is given
            // no code at all.
            Assert.Equal(ActivationWindowResources.ActivationCodeIsRequired, Await("w.activate('   ')"));
            Assert.Equal(ActivationManagerResources.ActivationCodeIsRequired,
                Await("app.getActivationManager().activateAsync(function () { r = 'activated'; }, function (e) { r = e; })"));
        }

        [Fact]
        public void TheBuyLinkCarriesTheVersionAndThePagesPairs()
        {
            UseHome();
            // The page's "a=1, b=2" becomes "&a=1&b=2" after the version in the opened link, which
            // the statistics file records.
            Js("app.openActivationLink('a=1, b=2')");
            WaitFor(() => Lines("LinkInNewWindowOpened") == 1);
            Assert.Contains("appver=1.0&a=1&b=2", File.ReadAllText(AppStatistics.FilePath));
        }

        [Fact]
        public void TheUrlSchemeSendsTheKeyToActivationAndIgnoresALinkWithoutOne()
        {
            UseHome();
            Open("maccleaner2://activate?key=ABC");
            // The key goes to activation, which refuses it. The second link has no key and adds no
            // line, so the count stays at 1.
            WaitFor(() => Lines("MacShinyUri") == 1);
            Assert.Contains("Result=ActivationCodeIsNotValid", File.ReadAllText(AppStatistics.FilePath));
            Open("maccleaner2://activate?other=1");
            Assert.Equal(1, Lines("MacShinyUri"));

            // The bundle declares the scheme, so the system hands the app its URLs.
            var plist = System.Xml.Linq.XDocument.Load(Path.Combine(NSBundle.MainBundle.BundlePath, "Contents", "Info.plist"));
            // In the plist the key is followed by an array element. XElement.Value joins its
            // strings, so this matches when "maccleaner2" is the only scheme listed.
            Assert.Contains(plist.Descendants("key"), key => key.Value == "CFBundleURLSchemes" && ((System.Xml.Linq.XElement)key.NextNode).Value == "maccleaner2");
        }

        [Fact]
        public void TheUrlSchemesSimulationIsIgnoredOutsideAQASession()
        {
            UseHome();
            Open("maccleaner2://simulate?json=%7B%22state%22%3A%22Started%22%7D");
            Assert.Equal("None", Js("app.getSimulationState()"));
        }

        [Fact]
        public void TheUrlSchemeHidesTheStartView()
        {
            UseHome();
            // Counts the hide events in a script global, so the single link must raise exactly
            // one.
            Js("window.hidden = 0; app.onHideStartView.connect(function () { hidden++; });");
            Open("maccleaner2://hidestartview");
            Assert.Equal("1", Js("String(hidden)"));
        }
    }
}
