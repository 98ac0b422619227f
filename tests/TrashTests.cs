/*
 * Exercises the Trash tool inside the shared in-process program. Each test first points HOME at a
 * new empty folder, then builds the tool's switcher with its main and intro view models published
 * in the page. It drives them through page script and reads results back from getUpdateInfo and
 * the node manager's item JSON.
 */
using System.IO;
using System.Linq;
using MacCleaner2.Jsvm;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    public class TrashTests
    {
        /// <summary>
        /// Tool makes and enables a new switcher on every call, so each test publishes fresh
        /// trashMain and trashIntro objects under the same names.
        /// </summary>
        static void CreateSwitcher()
        {
            Tool(MenuItemId.Trash, ViewModelType.TrashMain, ViewModelType.TrashIntro);
        }

        [Fact]
        public void MainButtonScansTheTrashAndCleansOnlyCheckedItems()
        {
            var home = UseHome();
            // The trash is read from HOME, and two top-level items go in: a 300-byte file and a
            // folder holding 700 bytes. That gives the totals of 2 items and 300 + 700 = 1000
            // bytes checked below.
            var trash = Directory.CreateDirectory(Path.Combine(home, ".Trash")).FullName;
            File.WriteAllBytes(Path.Combine(trash, "old.txt"), new byte[300]);
            Directory.CreateDirectory(Path.Combine(trash, "folder"));
            File.WriteAllBytes(Path.Combine(trash, "folder", "inner.bin"), new byte[700]);
            CreateSwitcher();

            Scan("trashMain");
            var info = Js("trashMain.getUpdateInfo()");
            Assert.Contains("\"totalCount\":2", info);
            Assert.Contains("\"totalSize\":1000", info);
            Assert.Contains("\"trashCount\":1", info);

            var items = Await("trashMain.getNodeManager('common').getItemsAsync('common', function (json) { r = json; }, function (e) { r = 'error ' + e; })");
            Assert.Contains("\"name\":\"folder\"", items);
            Assert.Contains("\"size\":700", items);
            Assert.Contains("\"checkState\":\"checked\"", items);

            // The toggle needs the folder's id, so the items are fetched first; r is set only in
            // the toggle's callback, so Await waits for both steps.
            Assert.Equal("done", Await(@"var nm = trashMain.getNodeManager('common');
                nm.getItemsAsync('common', function (json) {
                    var folder = JSON.parse(json).filter(function (i) { return i.name === 'folder'; })[0];
                    nm.toggleCheckStateAsync(folder.id, 'common', function () { r = 'done'; }, function (e) { r = e; });
                }, function (e) { r = e; });"));
            // With the folder unchecked, only old.txt stays checked: one item of 300 bytes.
            var afterUncheck = Js("trashMain.getUpdateInfo()");
            Assert.Contains("\"checkedCount\":1", afterUncheck);
            Assert.Contains("\"checkedSize\":300", afterUncheck);

            // The clean itself lies behind the trial limit: it starts where the licensed button leads.
            Assert.True(Clean("trashMain"));
            // The clean removes checked items only, so the unchecked folder and its file survive
            // and one item is left.
            WaitFor(() => Js("trashMain.getUpdateInfo()").Contains("\"totalCount\":1"));
            Assert.False(File.Exists(Path.Combine(trash, "old.txt")));
            Assert.True(File.Exists(Path.Combine(trash, "folder", "inner.bin")));
        }

        [Fact]
        public void EmptyTrashScansToZeroAndOffersRescan()
        {
            UseHome();
            CreateSwitcher();

            Scan("trashMain");
            var info = Js("trashMain.getUpdateInfo()");
            Assert.Contains("\"totalCount\":0", info);
            Assert.Contains("\"trashCount\":0", info);
            Assert.Equal("Rescan", Js("trashMain.getMainButtonLabel()"));
        }

        [Fact]
        public void WithoutLicenceTheIntroButtonGoesToTheDefaultTool()
        {
            UseHome();
            CreateSwitcher();
            Assert.Equal("trashIntro", Js("trashIntro.id()"));
            // Selecting another tool first means the later findFixMenuItem selection can only come
            // from the intro button.
            Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem'))");

            Assert.Equal("true", Await("trashIntro.performMainButtonAction(function (ok) { r = ok; })"));
            Assert.Equal("findFixMenuItem", Js("app.selectedMenuItem().id()"));
        }
    }
}
