/*
 * Checks the program's shell from the page side. It covers menu navigation and its change event,
 * the licence gate on tools, resource texts, and how enums are written for script. It also covers
 * the secure storage kept in the user defaults, and how native calls, callbacks and errors cross
 * into the page. Tests that touch the running program call UseHome first and read or create native
 * objects through OnMain.
 */
using System;
using System.Linq;
using System.Threading;
using MacCleaner2.Jsvm;
using MacCleaner2.Resources;
using McModel.LiteModel;
using MonoMac.Foundation;
using Util.Net.Auth;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The program's start, navigation, licence gate, and the rules of its own code that rest on the libraries.</summary>
    public class AppTests
    {
        [Fact]
        public void MenuSelectionChangesTheViewAndTellsThePage()
        {
            UseHome();
            // Starts on findFix, so the first recorded change is the one to systemStatus.
            Js("app.selectMenuItem(app.menuItem('findFixMenuItem'));");
            Js("window.selected = []; app.onSelectedMenuItemChanged.connect(function (e) { selected.push(e.newValue.id()); });");

            Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem'))");
            Assert.Equal("systemStatus", Js("app.currentViewModel().id()"));
            Assert.Equal("true", Js("String(app.menuItem('systemStatusMenuItem').isSelected())"));
            // Selecting the already selected item again raises no change event, so only two
            // entries are recorded.
            Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem'))");
            Js("app.selectMenuItem(app.menuItem('findFixMenuItem'))");
            Assert.Equal("systemStatusMenuItem,findFixMenuItem", Js("selected.join(',')"));
            Assert.Equal("3", Js("String(app.menuItemCount())"));
        }

        [Fact]
        public void WithoutLicenceOnlyTheDefaultToolShowsItsMainView()
        {
            UseHome();
            Js("app.selectMenuItem(app.menuItem('findFixMenuItem'));");
            Assert.StartsWith("findFix", Js("app.currentViewModel().id()"));
            // Without a licence the default tool still opens its main view, not an intro, while
            // the Uninstaller stays on its intro.
            Assert.DoesNotContain("Intro", Js("app.currentViewModel().id()"));
            var uninstaller = Tool(MenuItemId.Uninstaller);
            Assert.Equal(ViewModelType.UninstallerIntro, OnMain(() => uninstaller.CurrentViewModel.Type));
        }

        [Fact]
        public void ResourceTextsCarryTheProductName()
        {
            // Touching App makes sure the program is running before resource texts are read.
            App.GetHashCode();
            Assert.Equal("Purchase a license to get full access to all features of MacCleaner2.", ActivationWindowResources.PurchaseLicenseToGetFullAccess);
        }

        [Fact]
        public void EnumsReachThePageInTheirScriptForm()
        {
            Assert.Equal("trashMain", EnumHelper.GetJsRepresentationOf(ViewModelType.TrashMain));
            // A bare int is rejected rather than written in script form.
            Assert.Throws<ArgumentException>(() => EnumHelper.GetJsRepresentationOf(5));
#pragma warning disable 612
            Assert.Equal("indeterminate", CheckState.Indeterminate.GetJsRepresentation());
#pragma warning restore 612
            // MakeJson wraps the script form in quotes as a JSON string.
            Assert.Equal("\"findFixResult\"", JsonHelper.MakeJson(ViewModelType.FindFixResult));
        }

        [Fact]
        public void SecureStorageKeepsValuesInTheUserDefaults()
        {
            UseHome();
            var app = MainApp;
            var storage = OnMain(() => new SimpleSecureStorage(app));
            storage.SetAsync("user", "token", "secret").Wait();
            Assert.Equal("secret", storage.GetAsync("user", "token").Result);
            // The value is kept in the custom info under user and key joined by an underscore,
            // user_token here.
            Assert.Equal("secret", OnMain(() => app.GetCustomInfo("user_token", null)));

            storage.RemoveAsync("user", "token").Wait();
            Assert.False(storage.ContainsAsync("user", "token").Result);
            // Reading a removed key fails the task with InvalidOperationException, which Wait
            // wraps in an AggregateException.
            var missing = Assert.Throws<AggregateException>(() => storage.GetAsync("user", "token").Wait());
            Assert.IsType<InvalidOperationException>(missing.InnerException);
        }

        [Fact]
        public void ScriptCallsReachNativeObjectsAndErrorsStayOutOfThePage()
        {
            UseHome();
            // An event with a native argument, and a callback back into native code.
            Js("app.onConfirmationRequested.connect(function (c) { window.titles = c.titles.join('|'); c.ok(); });");
            var vm = OnMain(() => App.CurrentViewModel);
            // The two titles reach the page as an array, and c.ok() resolves the confirmation with
            // true.
            var answer = OnMain(() => App.AskForConfirmationAsync(vm, "image.png", new[] { "Delete?", "Sure?" }));
            Assert.True(answer.Wait(5000) && answer.Result);
            Assert.Equal("Delete?|Sure?", Js("titles"));

            // A failed asynchronous call reaches the reject callback with the message.
            Expose(OnMain(() => App.CurrentViewModel), "vm");
            // getSubItemsAsync on firstGrid rejects, and its message arrives in the reject
            // callback instead of being thrown into the page.
            Assert.Equal("Grid does not support expand/collapse operation.", Await("vm.getNodeManager('firstGrid').getSubItemsAsync(1, 'firstGrid', function () { r = 'resolved'; }, function (e) { r = e; })"));

            // Wrong arguments end in the log, not in the page.
            Assert.Equal("ok", Js("app.getStatisticsHelper().set_isAutoClose('not a bool'); 'ok'"));
            Assert.Equal("null", Js("String(app.viewModel('noSuchView'))"));
            Assert.Equal("undefined", Js("typeof app.openActivationWindow().missing"));
        }
    }
}
