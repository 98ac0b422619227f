using MacCleaner2.Jsvm;
using MacCleaner2.Jsvm.ViewModelSwitchers;
using MacCleaner2.Resources;
using Util.Configuration;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The account (registration window), Anti-Theft with its error window, and Security.</summary>
    public class AccountTests
    {
        static void OpenRegistration(string how)
        {
            Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem')); app.currentViewModel()." + how + "();" +
               "window.w = app.modalWindow('registration'); window.error = ''; w.onError.connect(function (e) { error = e; });");
            Assert.Equal("true", Js("String(w.isOpened())"));
        }

        static string ErrorOf(string call)
        {
            Js("error = ''; " + call);
            WaitFor(() => Js("error") != "");
            return Js("error");
        }

        [Fact]
        public void SignUpLogOffAndLogOnThroughTheRegistrationWindow()
        {
            UseHome();
            OpenRegistration("signUp");
            Assert.Equal("signUp", Js("w.state()"));
            Assert.Equal(RegistrationWindowResources.WrongEmailAddress, ErrorOf("w.signUp('not an email', false)"));
            Js("w.signUp('new@user.com', true)");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
            Assert.Equal("false", Js("String(w.isOpened())"));
            Assert.Equal("new@user.com", Js("app.accountEmail()"));

            Js("app.currentViewModel().logOut()");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            OpenRegistration("signUp");
            Assert.Equal(RegistrationWindowResources.EmailIsAlreadyUsed, ErrorOf("w.signUp('new@user.com', false)"));
            Assert.Equal(RegistrationWindowResources.EnteredCombinationIsNotValid, ErrorOf("w.logIn('new@user.com', 'wrong')"));
            Assert.Equal(RegistrationWindowResources.EnteredCombinationIsNotValid, ErrorOf("w.logIn('nobody@user.com', 'x')"));
            Assert.Equal(RegistrationWindowResources.EmailNotFound, ErrorOf("w.send('nobody@user.com')"));
            Assert.Equal(RegistrationWindowResources.CheckYourInbox,
                Await("w.onPasswordRestoreMailSent.connect(function (text) { r = text; }); w.send('new@user.com')"));

            // An account whose password is known, made through the sign-in stand-in.
            var manager = MainApp.AuthenticationManager;
            OnMain(() => manager.SignUpAsync("known@user.com", "secret")).Wait();
            Js("app.currentViewModel().logOut()");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            OpenRegistration("logIn");
            Js("w.logIn('known@user.com', 'secret')");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
            Assert.Equal("known@user.com", Js("app.accountEmail()"));
        }

        [Fact]
        public void AntiTheftAsksForAnAccountThenActivatesAndADeniedDeviceOpensTheErrorWindow()
        {
            UseHome();
            Js("app.selectMenuItem(app.menuItem('antiTheftMenuItem'))");
            Assert.Equal("antiTheftIntro", Js("app.currentViewModel().id()"));
            Js("app.currentViewModel().showMainView(); window.w = app.modalWindow('registration');");
            Assert.Equal("true", Js("String(w.isOpened())"));
            Assert.Equal("activateAntiTheft", Js("w.subtype()"));

            Js("w.signUp('thief@catcher.com', false)");
            WaitFor(() => Js("app.currentViewModel().id()") == "antiTheftMain");
            Js("window.main = app.currentViewModel(); window.busy = []; main.onProcessStartedOrStoped.connect(function (b) { busy.push(b); });");
            Js("main.activateAntiTheft()");
            WaitFor(() => Js("String(main.isAntiTheftActivated())") == "true");
            Assert.Equal("true,false", Js("busy.join(',')"));

            // Without an account the server refuses the device.
            Js("app.getAuthenticationManager().logOffAsync(function () {}, function () {})");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            Js("main.activateAntiTheft()");
            WaitFor(() => Js("String(main.errorWindowViewModel().isOpened())") == "true");
            Assert.Equal("false", Js("String(main.isAntiTheftActivated())"));
            Js("main.errorWindowViewModel().close()");
            Assert.Equal("false", Js("String(main.errorWindowViewModel().isOpened())"));
        }

        [Fact]
        public void SecurityActivationStoresItsFlag()
        {
            UseHome();
            var app = App;
            var mainApp = MainApp;
            OnMain(() =>
            {
                var switcher = new SecurityViewModelSwitcher(app, new P3ProductHelper(mainApp).GetAntitheftManager());
                switcher.IsEnabled = true;
                Expose(switcher.GetViewModel(ViewModelType.SecurityMain), "securityMain");
            });
            Assert.Equal("true", Js("String(securityMain.isMainButtonEnabled())"));
            Assert.Equal("true", Await("securityMain.performMainButtonAction(function (ok) { r = ok; })"));
            string flag;
            Assert.True(UserDefaultsPreferences.TryReadString("_isSecurityActivated", out flag));
            Assert.Equal("true", flag);
            WaitFor(() => Js("String(securityMain.isMainButtonEnabled())") == "false");
        }
    }
}
