/*
 * Drives the program's account flows by running script in its page: sign-up and log-on through the
 * registration window, the password reset mail, Anti-Theft activation and its error window,
 * Security activation, and the authentication manager in a separately started P3 program. Helpers
 * open the registration window, capture its onError text and read from the log the password mailed
 * to a new account. Later tests use that password to sign up, log off and log back on. Account
 * calls finish asynchronously, so most steps poll page state with WaitFor.
 */
using System.IO;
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
        /// <summary>
        /// Selects the system-status tool and calls the named method, signUp or logIn, on its view
        /// model. It keeps the registration window in the page global w and records each onError
        /// text in the global error, which ErrorOf reads. It asserts that the window really opened.
        /// </summary>
        static void OpenRegistration(string how)
        {
            Js("app.selectMenuItem(app.menuItem('systemStatusMenuItem')); app.currentViewModel()." + how + "();" +
               "window.w = app.modalWindow('registration'); window.error = ''; w.onError.connect(function (e) { error = e; });");
            Assert.Equal("true", Js("String(w.isOpened())"));
        }

        /// <summary>
        /// Clears error first, so a message left by an earlier call cannot satisfy the wait. It
        /// then runs the call and blocks until onError fills error again. A call that raises no
        /// error never satisfies the wait.
        /// </summary>
        static string ErrorOf(string call)
        {
            Js("error = ''; " + call);
            WaitFor(() => Js("error") != "");
            return Js("error");
        }

        /// <summary>Signs up through the registration window and logs off; returns the password mailed to the account.</summary>
        static string SignUpAndLogOff(string email)
        {
            OpenRegistration("signUp");
            Js("w.signUp('" + email + "', false)");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
            // Read after the log-on state has flipped and before logging off, so the caller can
            // later log on again with it.
            var password = MailedPassword(Util.IO.Log.FilePath, email);
            Js("app.currentViewModel().logOut()");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            return password;
        }

        /// <summary>The password of the account mail, which the sign-in stand-in writes to the program's log.</summary>
        static string MailedPassword(string log, string email)
        {
            // (\\w+) takes the password up to the first non-word character. For example, "password
            // abc123." yields abc123.
            var mail = new System.Text.RegularExpressions.Regex("Account mail to " + email + ": password (\\w+)");
            // Polls because the log or the mail line may not be there yet when the caller gets
            // here.
            WaitFor(() => File.Exists(log) && mail.IsMatch(File.ReadAllText(log)));
            return mail.Match(File.ReadAllText(log)).Groups[1].Value;
        }

        [Fact]
        public void SignUpThroughTheRegistrationWindowLogsTheNewAccountOn()
        {
            UseHome();
            OpenRegistration("signUp");
            Assert.Equal("signUp", Js("w.state()"));
            // A malformed address is refused with the wrong-email message before any account
            // exists.
            Assert.Equal(RegistrationWindowResources.WrongEmailAddress, ErrorOf("w.signUp('not an email', false)"));
            Js("w.signUp('new@user.com', true)");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
            // A successful sign-up closes the registration window.
            Assert.Equal("false", Js("String(w.isOpened())"));
            Assert.Equal("new@user.com", Js("app.accountEmail()"));

            Js("app.currentViewModel().logOut()");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            // After logging off, signing up again with the same address must be refused as already
            // used.
            OpenRegistration("signUp");
            Assert.Equal(RegistrationWindowResources.EmailIsAlreadyUsed, ErrorOf("w.signUp('new@user.com', false)"));
        }

        [Fact]
        public void LogOnThroughTheRegistrationWindowTakesOnlyTheMailedPassword()
        {
            UseHome();
            var password = SignUpAndLogOff("known@user.com");
            OpenRegistration("logIn");
            // A wrong password and an unknown address give the same message, so the window does
            // not tell which part was wrong.
            Assert.Equal(RegistrationWindowResources.EnteredCombinationIsNotValid, ErrorOf("w.logIn('known@user.com', 'wrong')"));
            Assert.Equal(RegistrationWindowResources.EnteredCombinationIsNotValid, ErrorOf("w.logIn('nobody@user.com', 'x')"));
            Js("w.logIn('known@user.com', '" + password + "')");
            WaitFor(() => Js("String(app.isLoggedOn())") == "true");
            Assert.Equal("known@user.com", Js("app.accountEmail()"));
        }

        [Fact]
        public void APasswordResetMailGoesOnlyToAKnownAddress()
        {
            UseHome();
            SignUpAndLogOff("forgetful@user.com");
            OpenRegistration("logIn");
            Assert.Equal(RegistrationWindowResources.EmailNotFound, ErrorOf("w.send('nobody@user.com')"));
            // The restore-mail event passes the text meant for the user; the callback puts it in
            // r, the value compared here.
            Assert.Equal(RegistrationWindowResources.CheckYourInbox,
                Await("w.onPasswordRestoreMailSent.connect(function (text) { r = text; }); w.send('forgetful@user.com')"));
        }

        [Fact]
        public void AntiTheftAsksForAnAccountThenActivatesAndADeniedDeviceOpensTheErrorWindow()
        {
            UseHome();
            Js("app.selectMenuItem(app.menuItem('antiTheftMenuItem'))");
            Assert.Equal("antiTheftIntro", Js("app.currentViewModel().id()"));
            // showMainView on the intro asks for an account first, so it opens the registration
            // window with the activateAntiTheft subtype.
            Js("app.currentViewModel().showMainView(); window.w = app.modalWindow('registration');");
            Assert.Equal("true", Js("String(w.isOpened())"));
            Assert.Equal("activateAntiTheft", Js("w.subtype()"));

            Js("w.signUp('thief@catcher.com', false)");
            WaitFor(() => Js("app.currentViewModel().id()") == "antiTheftMain");
            // Global arrays record the busy flags from onProcessStartedOrStoped and the activation
            // events of Anti-Theft and Security, in order. The assertions below can then check
            // both their sequence and their count.
            Js("window.main = app.currentViewModel(); window.busy = []; main.onProcessStartedOrStoped.connect(function (b) { busy.push(b); });" +
               "window.activated = []; main.onAntiTheftActivated.connect(function () { activated.push('antiTheft'); }); app.onSecurityActivated.connect(function () { activated.push('security'); });");
            Js("main.activateAntiTheft()");
            WaitFor(() => Js("String(main.isAntiTheftActivated())") == "true");
            // Activation reports busy, then idle, once each. Activating Anti-Theft is followed by
            // the application's Security activation.
            Assert.Equal("true,false", Js("busy.join(',')"));
            Assert.Equal("antiTheft,security", Js("activated.join(',')"));

            // The status outlasts a restart: the manager the program makes anew reads it from its storage.
            var mainApp = MainApp;
            // Built on the main thread through a fresh P2ProductHelper, so its IsActivated can
            // come only from stored state, not from the view model above.
            var restarted = OnMain(() => new P2ProductHelper(mainApp).GetAntitheftManager());
            WaitFor(() => OnMain(() => restarted.IsActivated));

            // Without an account the server refuses the device; the log-off returns Anti-Theft to its intro.
            Js("app.getAuthenticationManager().logOffAsync(function () {}, function () {})");
            WaitFor(() => Js("String(app.isLoggedOn())") == "false");
            Assert.Equal("antiTheftIntro", Js("app.currentViewModel().id()"));
            // main still refers to the Anti-Theft main view model captured earlier, although the
            // current view is back at the intro.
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
                // The switcher is built directly on a P3ProductHelper's manager and enabled by
                // hand. Its SecurityMain view model is then exposed to the page as securityMain.
                var switcher = new SecurityViewModelSwitcher(app, new P3ProductHelper(mainApp).GetAntitheftManager());
                switcher.IsEnabled = true;
                Expose(switcher.GetViewModel(ViewModelType.SecurityMain), "securityMain");
            });
            Assert.Equal("true", Js("String(securityMain.isMainButtonEnabled())"));
            Assert.Equal("true", Await("securityMain.performMainButtonAction(function (ok) { r = ok; })"));
            string flag;
            // The activation writes the flag to the user defaults under _isSecurityActivated, with
            // the string value true.
            Assert.True(UserDefaultsPreferences.TryReadString("_isSecurityActivated", out flag));
            Assert.Equal("true", flag);
            // Once activated, the main button turns off. The wait allows for that update arriving
            // after the action's callback.
            WaitFor(() => Js("String(securityMain.isMainButtonEnabled())") == "false");
        }

        [Fact]
        public void InP3ThePagesSignUpLogOffAndLogOnResolve()
        {
            // A separate program run with InternalProductName set to P3, checked only through its
            // console output.
            using (var program = new RunningProgram("<setting name=\"InternalProductName\" value=\"P3\"/>"))
            {
                // done and failed turn each callback into a console line, so WaitForOutput can
                // tell which call resolved and Output can be searched for any rejection.
                program.Send("js window.am = app.getAuthenticationManager(); function done(what) { return function () { console.log(what + ' resolved'); }; }" +
                    " function failed(e) { console.log('rejected ' + e); }");
                // This sign-up only has to resolve; the log-on below uses the account made through
                // the registration window.
                program.Send("js am.signUpAsync('p3@user.com', 'unused', done('sign-up'), failed)");
                Assert.True(program.WaitForOutput("sign-up resolved"));

                // The account the log-on needs, made through the registration window; its password goes to the log.
                program.Send("js app.selectMenuItem(app.menuItem('systemStatusMenuItem')); app.currentViewModel().signUp(); app.modalWindow('registration').signUp('p3@user.com', false)");
                Assert.True(program.WaitForOutput("onLogOnStateToggled true"));
                // The password is read from this program's own log file, not from the hosted
                // program's Util.IO.Log.FilePath.
                var password = MailedPassword(program.AppFile("MacCleaner2.log"), "p3@user.com");

                program.Send("js am.logOffAsync(done('log-off'), failed)");
                Assert.True(program.WaitForOutput("log-off resolved"));
                program.Send("js am.logOnAsync('p3@user.com', '" + password + "', done('log-on'), failed)");
                Assert.True(program.WaitForOutput("log-on resolved"));
                // No call may have reached failed at any point in the run.
                Assert.DoesNotContain("rejected", program.Output);
            }
        }
    }
}
