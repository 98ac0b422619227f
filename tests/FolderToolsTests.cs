/*
 * Checks Duplicate Finder and Large & Old against folders built in a test home. Folder writes
 * files from name and content pairs. Choose clears a view's list and sets NSOpenPanel.NextChoice
 * before addPath runs, so the open panel hands back those paths. After Tool, the main view is used
 * in script as duplicateFinderMain or largeAndOldMain, and Scan, Items, DaysAgo and Clean act on
 * those names. Grids are read as JSON from the node manager's "common" grid, with Await returning
 * what the callbacks put in r. A script variable such as nm, made in one Await, stays available to
 * the later ones.
 */
using System;
using System.IO;
using MacCleaner2.Jsvm;
using McModel.LiteModel;
using MonoMac.AppKit;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>Duplicate Finder and Large &amp; Old: the folders the user picks, the scans, the grids and the clean.</summary>
    public class FolderToolsTests
    {
        /// <summary>
        /// Files come as alternating name and content, so ("a.txt", "hello world") writes one
        /// 11-byte file. The i + 1 &lt; Length test skips a trailing name that has no content, and
        /// no files at all leaves an empty folder. Returns the folder's full path for the checks.
        /// </summary>
        static string Folder(string home, string name, params string[] files)
        {
            var dir = Directory.CreateDirectory(Path.Combine(home, name)).FullName;
            for (int i = 0; i + 1 < files.Length; i += 2)
                File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
            return dir;
        }

        /// <summary>Adds folders through the open panel, as a person picks them.</summary>
        static void Choose(string vm, params string[] paths)
        {
            // Clearing first makes the chosen paths the whole list, whatever an earlier test added
            // to the same view.
            Js(vm + ".clearPaths()");
            NSOpenPanel.NextChoice = paths;
            Js(vm + ".addPath()");
        }

        static string Items(string vm)
        {
            return Await(vm + ".getNodeManager('common').getItemsAsync('common', function (json) { r = json; }, function (e) { r = e; })");
        }

        static string DaysAgo(string name)
        {
            // The callback keeps only the daysAgo field of the entry with that name, so the result
            // is a bare number of days.
            return Await("largeAndOldMain.getNodeManager('common').getItemsAsync('common', function (json) {" +
                " r = JSON.parse(json).filter(function (i) { return i.name === '" + name + "'; })[0].daysAgo; }, function (e) { r = e; })");
        }

        [Fact]
        public void DuplicatesAcrossFoldersKeepOneOriginalAndCleanTheCopies()
        {
            var home = UseHome();
            var one = Folder(home, "one", "a.txt", "hello world");
            var two = Folder(home, "two", "b.txt", "hello world", "c.txt", "hello WORLD");
            Tool(MenuItemId.DuplicateFinder, ViewModelType.DuplicateFinderMain);
            // With no folder chosen, the main button is disabled.
            Assert.Equal("false", Js("String(duplicateFinderMain.isMainButtonEnabled())"));
            Js("window.folders = ''; duplicateFinderMain.onFoldersChanged.connect(function (json) { folders = json; });");
            Choose("duplicateFinderMain", one, two);
            // Waits until the folder list event names the second folder. The JSON can escape
            // slashes as "\/", so they are undone before the path is matched.
            WaitFor(() => Js("folders").Replace("\\/", "/").Contains(two));

            Scan("duplicateFinderMain");
            var info = Js("duplicateFinderMain.getUpdateInfo()");
            // a.txt and b.txt share "hello world", giving one duplicate of 11 bytes. c.txt differs
            // only in case, so it is no duplicate and stays out of the groups.
            Assert.Contains("\"duplicateCount\":1", info);
            Assert.Contains("\"duplicateSize\":11", info);
            var groups = Items("duplicateFinderMain");
            // Straight after the scan the group is indeterminate: some of its files are checked
            // and some are not.
            Assert.Contains("\"checkState\":\"indeterminate\"", groups);
            Assert.DoesNotContain("c.txt", groups);

            // Checking the group checks its files; toggle-all then keeps the original.
            Js("window.changed = ''; duplicateFinderMain.getNodeManager('common').onItemsStateChanged.connect(function (json) { changed = json; });");
            // The first group's id comes from the grid, and toggling it fires onItemsStateChanged,
            // captured in changed. No "unchecked" state and a.txt among the items show that the
            // group checked every file, the original too.
            Assert.Equal("done", Await(@"var nm = duplicateFinderMain.getNodeManager('common');
                nm.getItemsAsync('common', function (json) {
                    nm.toggleCheckStateAsync(JSON.parse(json)[0].id, 'common', function () { r = 'done'; }, function (e) { r = e; });
                }, function (e) { r = e; });"));
            Assert.DoesNotContain("unchecked", Js("changed"));
            Assert.Contains("a.txt", Js("changed"));
            Assert.Equal("done", Await("nm.toggleAllItemsCheckStateAsync('common', function () { r = 'done'; }, function (e) { r = e; })"));
            // Toggle-all brings the group back to indeterminate while areAllItemsChecked still
            // reports true, so a group counts as all checked with its original left out.
            Assert.Contains("\"checkState\":\"indeterminate\"", Items("duplicateFinderMain"));
            Assert.Equal("true", Await("nm.areAllItemsCheckedAsync('common', function (all) { r = all; }, function (e) { r = e; })"));

            // The clean removes b.txt from the second folder and keeps a.txt in the first. c.txt
            // was never a duplicate, and the count then drops to 0.
            Assert.True(Clean("duplicateFinderMain"));
            Assert.True(File.Exists(Path.Combine(one, "a.txt")));
            Assert.False(File.Exists(Path.Combine(two, "b.txt")));
            Assert.True(File.Exists(Path.Combine(two, "c.txt")));
            Assert.Contains("\"duplicateCount\":0", Js("duplicateFinderMain.getUpdateInfo()"));
        }

        [Fact]
        public void LargeAndOldFilesAreFoundAndSmallRecentOnesAreNot()
        {
            var home = UseHome();
            var dir = Folder(home, "stuff", "recent.txt", "new", "old.txt", "forgotten");
            // One twoYearsAgo value both sets the access time and gives the expected days, so the
            // check holds whether the span is 730 or 731 days.
            var twoYearsAgo = DateTime.Now.AddYears(-2);
            File.SetLastAccessTime(Path.Combine(dir, "old.txt"), twoYearsAgo);
            using (var big = File.Create(Path.Combine(dir, "big.iso")))
                big.SetLength(LargeFileCleanerService.LargeSize);
            Tool(MenuItemId.LargeAndOld, ViewModelType.LargeAndOldMain);
            Choose("largeAndOldMain", dir);

            Scan("largeAndOldMain");
            // fileCount 2 is big.iso and old.txt; recent.txt is small and just written, so it is
            // neither large nor old.
            Assert.Contains("\"fileCount\":2", Js("largeAndOldMain.getUpdateInfo()"));
            var items = Items("largeAndOldMain");
            Assert.Contains("\"name\":\"big.iso\"", items);
            Assert.Equal((DateTime.Now - twoYearsAgo).Days.ToString(), DaysAgo("old.txt"));
            Assert.DoesNotContain("recent.txt", items);
        }

        [Fact]
        public void AFolderThatIsMissingIsNotAdded()
        {
            var home = UseHome();
            var dir = Folder(home, "real");
            Tool(MenuItemId.LargeAndOld, ViewModelType.LargeAndOldMain);
            Choose("largeAndOldMain", dir);
            // A path that was never created must be left out by addPath.
            NSOpenPanel.NextChoice = new[] { Path.Combine(home, "missing") };
            Js("largeAndOldMain.addPath()");

            // Picking the same folder again must not repeat it, so the list stays one path long.
            NSOpenPanel.NextChoice = new[] { dir };
            Js("largeAndOldMain.addPath()");

            var paths = Await("largeAndOldMain.getPaths(function (json) { r = json; })").Replace("\\/", "/");
            Assert.Contains(dir, paths);
            Assert.DoesNotContain("missing", paths);
            Assert.Equal("1", Await("largeAndOldMain.getPaths(function (json) { r = JSON.parse(json).length; })"));
        }

        [Fact]
        public void AnEmptyLargeAndOldScanOffersRescanAndFindsWhatWasAddedSince()
        {
            var dir = Folder(UseHome(), "empty");
            Tool(MenuItemId.LargeAndOld, ViewModelType.LargeAndOldMain);
            Choose("largeAndOldMain", dir);
            Scan("largeAndOldMain");
            // A scan that finds nothing leaves the main button enabled and labelled Rescan.
            Assert.Equal(Resources.SystemStatusResources.Rescan + " true", Js("largeAndOldMain.getMainButtonLabel() + ' ' + largeAndOldMain.isMainButtonEnabled()"));

            // The file added after the first scan is old by access time, so the rescan must list
            // it.
            File.WriteAllText(Path.Combine(dir, "old.txt"), "forgotten");
            File.SetLastAccessTime(Path.Combine(dir, "old.txt"), DateTime.Now.AddYears(-2));
            Scan("largeAndOldMain");
            Assert.Contains("\"name\":\"old.txt\"", Items("largeAndOldMain"));
        }

        [Fact]
        public void HashingDuplicatesLeavesOldFilesOld()
        {
            var dir = Folder(UseHome(), "archive", "a.txt", "same", "b.txt", "same");
            // Both files get an access time 800 days back, and both tools are pointed at this one
            // folder.
            foreach (var file in Directory.GetFiles(dir))
                File.SetLastAccessTime(file, DateTime.Now.AddDays(-800));
            Tool(MenuItemId.DuplicateFinder, ViewModelType.DuplicateFinderMain);
            Tool(MenuItemId.LargeAndOld, ViewModelType.LargeAndOldMain);
            Choose("duplicateFinderMain", dir);
            Choose("largeAndOldMain", dir);

            // The duplicate scan reads both files to compare them. The Large & Old scan after it
            // must still see 800 days, so that reading must not move the access time.
            Scan("duplicateFinderMain");
            Assert.Contains("\"duplicateCount\":1", Js("duplicateFinderMain.getUpdateInfo()"));
            Scan("largeAndOldMain");
            Assert.Equal("800", DaysAgo("a.txt"));
            Assert.Equal("800", DaysAgo("b.txt"));
        }

        [Fact]
        public void ADuplicateGroupLeftAfterACleanShowsTheSizeOfItsRemainingFiles()
        {
            // Three files of "twelve bytes", 12 bytes each, make one group of 36.
            var dir = Folder(UseHome(), "copies", "a.txt", "twelve bytes", "b.txt", "twelve bytes", "c.txt", "twelve bytes");
            Tool(MenuItemId.DuplicateFinder, ViewModelType.DuplicateFinderMain);
            Choose("duplicateFinderMain", dir);
            Scan("duplicateFinderMain");
            Assert.Contains("\"size\":36", Items("duplicateFinderMain"));
            // Opens the first group's files and toggles the third. Since c.txt then survives while
            // b.txt goes, this toggle unchecks c.txt, and b.txt stays checked.
            Assert.Equal("done", Await(@"var nm = duplicateFinderMain.getNodeManager('common');
                nm.getItemsAsync('common', function (json) {
                    nm.getSubItemsAsync(JSON.parse(json)[0].id, 'common', function (files) {
                        nm.toggleCheckStateAsync(JSON.parse(files)[2].id, 'common', function () { r = 'done'; }, function (e) { r = e; });
                    }, function (e) { r = e; });
                }, function (e) { r = e; });"));

            Assert.True(Clean("duplicateFinderMain"));
            Assert.False(File.Exists(Path.Combine(dir, "b.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "c.txt")));
            // The group left holds a.txt and c.txt: 2 × 12 = 24.
            Assert.Contains("\"size\":24", Items("duplicateFinderMain"));
        }
    }
}
