/*
 * Exercises four file tools against a temporary home. Each test lays out files, opens the tool and
 * scans, changes check marks from script, and runs the main action. It then compares the files on
 * disk with the counts and sizes the tool reports. Helpers build minimal app bundles with an
 * Info.plist, write files together with their folders, sum folder sizes, and read or toggle grid
 * items through a view model's node manager.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MacCleaner2.Jsvm;
using McModel.LiteModel;
using MonoMac.AppKit;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>Uninstaller, Extension Manager, Eraser and App Updater.</summary>
    public class AppToolsTests
    {
        /// <summary>
        /// Creates name.app/Contents/Info.plist holding the name, bundle id and short version. The
        /// SUFeedURL key is added only when feed is given. Returns the .app path, not the Contents
        /// folder.
        /// </summary>
        static string Bundle(string folder, string name, string id, string version, string feed = null)
        {
            var contents = Directory.CreateDirectory(Path.Combine(folder, name + ".app", "Contents")).FullName;
            File.WriteAllText(Path.Combine(contents, "Info.plist"),
                "<plist version=\"1.0\"><dict><key>CFBundleName</key><string>" + name + "</string><key>CFBundleIdentifier</key><string>" + id +
                "</string><key>CFBundleShortVersionString</key><string>" + version + "</string>" +
                (feed == null ? "" : "<key>SUFeedURL</key><string>" + feed + "</string>") + "</dict></plist>");
            return Path.Combine(folder, name + ".app");
        }

        static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Sums the lengths of all files below the folder, so the bytes before and after a clean
        /// can be compared.
        /// </summary>
        static long Bytes(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
        }

        static string Items(string vm, string grid)
        {
            // Returns the grid's items as JSON text, or the rejection message if the call fails.
            return Await(vm + ".getNodeManager('" + grid + "').getItemsAsync('" + grid + "', function (json) { r = json; }, function (e) { r = e; })");
        }

        /// <summary>
        /// Finds the item by name in the grid's JSON list and toggles its check state by id.
        /// Returns done, or the rejection message of either call.
        /// </summary>
        static string Toggle(string vm, string grid, string name)
        {
            return Await("var nm = " + vm + ".getNodeManager('" + grid + "'); nm.getItemsAsync('" + grid + "', function (json) {" +
                " var item = JSON.parse(json).filter(function (i) { return i.name === '" + name + "'; })[0];" +
                " nm.toggleCheckStateAsync(item.id, '" + grid + "', function () { r = 'done'; }, function (e) { r = e; }); }, function (e) { r = e; });");
        }

        [Fact]
        public void AnAppIsUninstalledWithItsCheckedLeftoversAndAnUncheckedAppIsKept()
        {
            var home = UseHome();
            Tool(MenuItemId.Uninstaller, ViewModelType.UninstallerMain);
            Scan("uninstallerMain");
            // On an empty home the scan still finishes, with the Rescan label and an enabled
            // button.
            Assert.Equal(Resources.SystemStatusResources.Rescan + " true", Js("uninstallerMain.getMainButtonLabel() + ' ' + uninstallerMain.isMainButtonEnabled()"));

            var apps = Path.Combine(home, "Applications");
            var foo = Bundle(apps, "Foo", "com.vendor.foo", "1.0");
            var bar = Bundle(apps, "Bar", "com.vendor.bar", "1.0");
            var support = Write(Path.Combine(home, "Library", "Application Support", "com.vendor.foo", "data"), "x");
            var cache = Write(Path.Combine(home, "Library", "Caches", "com.vendor.foo.helper", "cache"), "kept by the user");
            var prefs = Write(Path.Combine(home, "Library", "Preferences", "com.vendor.foo.plist"), "x");
            var barPrefs = Write(Path.Combine(home, "Library", "Preferences", "com.vendor.bar.plist"), "x");
            // A leftover whose app has no bundle is still listed in the second grid.
            Write(Path.Combine(home, "Library", "Caches", "com.gone.app", "cache"), "x");
            Scan("uninstallerMain");
            var info = Js("uninstallerMain.getUpdateInfo()");
            Assert.Contains("\"appCount\":2", info);
            // Five leftovers: three for com.vendor.foo, one for com.vendor.bar and the orphaned
            // com.gone.app cache.
            Assert.Contains("\"totalLeftoverCount\":5", info);
            Assert.Contains("\"name\":\"com.gone.app\"", Items("uninstallerMain", "secondGrid"));
            // Toggling Foo checks it, and toggling its helper cache unchecks that leftover. One
            // app ends up checked while the cache stays on disk.
            Assert.Equal("done", Toggle("uninstallerMain", "firstGrid", "Foo"));
            Assert.Equal("done", Toggle("uninstallerMain", "secondGrid", "com.vendor.foo.helper"));
            Assert.Contains("\"checkedAppCount\":1", Js("uninstallerMain.getUpdateInfo()"));
            // The checked size the tool shows is compared below with the bytes actually freed in
            // the home.
            var shown = long.Parse(Js("String(JSON.parse(uninstallerMain.getUpdateInfo()).totalCheckedSize)"));
            var before = Bytes(home);

            Assert.True(Clean("uninstallerMain"));
            Assert.False(Directory.Exists(foo));
            Assert.False(File.Exists(support) || File.Exists(prefs));
            Assert.True(File.Exists(cache));
            // The freed bytes equal the shown total: Foo's bundle plist plus its support and prefs
            // files.
            Assert.Equal(shown, before - Bytes(home));
            Assert.True(Directory.Exists(bar));
            Assert.True(File.Exists(barPrefs));
            Assert.Contains("\"appCount\":1", Js("uninstallerMain.getUpdateInfo()"));
        }

        [Fact]
        public void ExtensionsAreListedByCategoryAndACheckedOneIsRemoved()
        {
            var home = UseHome();
            var library = Path.Combine(home, "Library");
            // Creates one Safari, two Chrome and one Firefox extension, four in total across three
            // categories.
            Write(Path.Combine(library, "Safari", "Extensions", "Reader.safariextz"), "ext");
            var chrome = Write(Path.Combine(library, "Application Support", "Google", "Chrome", "Default", "Extensions", "abcdef", "1.0", "manifest.json"), "{\"name\": \"Chrome Helper\"}");
            var other = Write(Path.Combine(library, "Application Support", "Google", "Chrome", "Default", "Extensions", "ghijkl", "1.0", "manifest.json"), "{\"name\": \"Chrome Other\", \"version\": \"1.0\"}");
            var xpi = Path.Combine(library, "Application Support", "Firefox", "Profiles", "x.default", "extensions", "tool@fox.xpi");
            Directory.CreateDirectory(Path.GetDirectoryName(xpi));
            // The Firefox extension is a zip holding a manifest.json entry. Both usings close the
            // entry and the archive before the scan.
            using (var zip = ZipFile.Open(xpi, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("manifest.json").Open()))
                writer.Write("{\"name\": \"Fox Tool\"}");
            Tool(MenuItemId.ExtensionManager, ViewModelType.ExtensionManagerMain);

            Scan("extensionManagerMain");
            Assert.Contains("\"totalCount\":4", Js("extensionManagerMain.getUpdateInfo()"));
            var categories = Items("extensionManagerMain", "common");
            Assert.Contains("\"name\":\"Chrome Extensions\"", categories);
            // Stores the Chrome category as cat and its sub-items as subs in the page. nm also
            // stays global, so later scripts reuse all three.
            const string chromeItems = "var nm = extensionManagerMain.getNodeManager('common'); nm.getItemsAsync('common', function (json) {" +
                " window.cat = JSON.parse(json).filter(function (i) { return i.name === 'Chrome Extensions'; })[0];" +
                " nm.getSubItemsAsync(cat.id, 'common', function (items) { window.subs = JSON.parse(items); r = items; }, function (e) { r = e; }); }, function (e) { r = e; });";
            Assert.Contains("\"name\":\"Chrome Helper\"", Await(chromeItems));
            // Checks the whole Firefox category, then the single Chrome Other item.
            Assert.Equal("done", Toggle("extensionManagerMain", "common", "Firefox Extensions"));
            Assert.Equal("done", Await("nm.toggleCheckStateAsync(subs.filter(function (i) { return i.name === 'Chrome Other'; })[0].id, 'common'," +
                " function () { r = 'done'; }, function (e) { r = e; })"));

            Assert.True(Clean("extensionManagerMain"));
            Assert.False(File.Exists(xpi) || File.Exists(other));
            Assert.True(File.Exists(chrome));
            // Two extensions remain, Safari and Chrome Helper. Rereading the Chrome category
            // refreshes cat, whose size is then only Chrome Helper's manifest.
            Assert.Contains("\"totalCount\":2", Js("extensionManagerMain.getUpdateInfo()"));
            Await(chromeItems);
            Assert.Equal(new FileInfo(chrome).Length.ToString(), Js("String(cat.size)"));
        }

        [Fact]
        public void AnErasedFileIsOverwrittenBeforeItIsDeleted()
        {
            var home = UseHome();
            var secret = Write(Path.Combine(home, "secret.txt"), "top secret contents");
            var link = Path.Combine(home, "second-link");
            // A hard link gives a second name to the same data, so the overwrite can still be read
            // through it after the erase.
            using (var ln = Process.Start(new ProcessStartInfo("ln", "\"" + secret + "\" \"" + link + "\"") { UseShellExecute = false }))
                ln.WaitForExit();
            Tool(MenuItemId.Eraser, ViewModelType.EraserMain);
            // The next open panel answers with the secret file, which addPath then adds.
            NSOpenPanel.NextChoice = new[] { secret };
            Js("eraserMain.addPath()");
            // 19 is the length of "top secret contents".
            WaitFor(() => Js("eraserMain.getUpdateInfo()").Contains("\"eraseSize\":19"));
            Assert.Equal("true", Js("String(eraserMain.isMainButtonEnabled())"));

            Assert.Equal("true", Await("eraserMain.performMainButtonAction(function (ok) { r = ok; })"));
            Assert.False(File.Exists(secret));
            // The link still holds 19 bytes, all zero, so the data was overwritten before the name
            // was deleted.
            Assert.Equal(new byte[19], File.ReadAllBytes(link));
            Assert.Contains("\"eraseCount\":0", Js("eraserMain.getUpdateInfo()"));
        }

        [Fact]
        public void AnOutOfDateAppIsUpdatedFromItsFeedAndOthersAreLeftAlone()
        {
            var home = UseHome();
            var apps = Path.Combine(home, "Applications");
            var feeds = Directory.CreateDirectory(Path.Combine(home, "feeds")).FullName;
            var staging = Path.Combine(home, "staging");
            Bundle(staging, "Old", "com.vendor.old", "2.0");
            // The 2.0 bundle is zipped as the download named in old.xml. fresh.xml points to a
            // missing zip, but its version 1.5 already matches Fresh.
            ZipFile.CreateFromDirectory(staging, Path.Combine(feeds, "Old-2.0.zip"));
            Write(Path.Combine(feeds, "old.xml"), Feed("2.0", "file://" + Path.Combine(feeds, "Old-2.0.zip")));
            Write(Path.Combine(feeds, "fresh.xml"), Feed("1.5", "file://" + Path.Combine(feeds, "none.zip")));
            var old = Bundle(apps, "Old", "com.vendor.old", "1.0", "file://" + Path.Combine(feeds, "old.xml"));
            Bundle(apps, "Fresh", "com.vendor.fresh", "1.5", "file://" + Path.Combine(feeds, "fresh.xml"));
            // Broken's feed file is missing. It counts among the two up-to-date apps and stays at
            // 0.1.
            var broken = Bundle(apps, "Broken", "com.vendor.broken", "0.1", "file://" + Path.Combine(feeds, "missing.xml"));
            Tool(MenuItemId.Updater, ViewModelType.UpdaterMain);

            Scan("updaterMain");
            var info = Js("updaterMain.getUpdateInfo()");
            Assert.Contains("\"totalOutOfDateAppCount\":1", info);
            Assert.Contains("\"totalUpToDateAppCount\":2", info);
            var outOfDate = Items("updaterMain", "firstGrid");
            Assert.Contains("\"availableVersion\":\"2.0\"", outOfDate);
            Assert.Contains("\"currentVersion\":\"1.0\"", outOfDate);

            Assert.True(Clean("updaterMain"));
            // The update replaced Old's plist with the one from the 2.0 zip.
            Assert.Contains("<string>2.0</string>", File.ReadAllText(Path.Combine(old, "Contents", "Info.plist")));
            Assert.Contains("<string>0.1</string>", File.ReadAllText(Path.Combine(broken, "Contents", "Info.plist")));
            Assert.Equal("[]", Items("updaterMain", "firstGrid"));
            // After the update, Old's size equals its bundle on disk and its update size is 0.
            Assert.Equal(Bytes(old) + " 0", Await("updaterMain.getNodeManager('secondGrid').getItemsAsync('secondGrid', function (json) {" +
                " var app = JSON.parse(json).filter(function (i) { return i.name === 'Old'; })[0]; r = app.size + ' ' + app.updateSize; }, function (e) { r = e; })"));
        }

        /// <summary>
        /// Builds an RSS feed with one item. Its enclosure carries the download URL, the version as
        /// a sparkle-prefixed attribute and a fixed length of 4096.
        /// </summary>
        static string Feed(string version, string url)
        {
            return "<rss xmlns:sparkle=\"http://www.andymatuschak.org/xml-namespaces/sparkle\"><channel><item><enclosure url=\"" + url +
                "\" sparkle:shortVersionString=\"" + version + "\" length=\"4096\"/></item></channel></rss>";
        }
    }
}
