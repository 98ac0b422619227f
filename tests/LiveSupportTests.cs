/*
 * Tests the live support pane against a chat server on this machine. UseServer writes a settings
 * file naming the server and points ExternalSettings at it until disposed. ContactTab wires the
 * contact tab's events to per-test handlers in window.on, so each test sets only the handler it
 * needs, and Await collects the result that handler puts in r. Most tests host ChatServer
 * in-process on a port from FreePort and read what support sees over HTTP with Get. The last test
 * runs ChatServer.exe as its own process, so the server can outlive the app sessions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SupportServer;
using Util.Diagnostics;
using Xunit;
using static MacCleaner2.Tests.ProgramHost;

namespace MacCleaner2.Tests
{
    /// <summary>The live support pane: quick help from the shipped files, the feedback form and the live chat.</summary>
    public class LiveSupportTests
    {
        static int FreePort()
        {
            // Port 0 lets the system pick a free port; its number is read and the listener
            // released for the server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Points the app's ChatServerUrl setting at a server on this machine while the test runs.</summary>
        static IDisposable UseServer(string url)
        {
            // The settings file lives in the fresh test home and holds only ChatServerUrl.
            var file = Path.Combine(UseHome(), "Settings.xml");
            File.WriteAllText(file, "<settings><setting name=\"ChatServerUrl\" value=\"" + url + "\"/></settings>");
            ExternalSettings.FilePath = file;
            return new Restore();
        }

        /// <summary>
        /// Returned by UseServer; Dispose clears the settings path, so later tests run without the
        /// server setting.
        /// </summary>
        sealed class Restore : IDisposable
        {
            public void Dispose() { ExternalSettings.FilePath = null; }
        }

        /// <summary>The contact tab, whose events call this test's handlers (window.on.*) only.</summary>
        static void ContactTab()
        {
            // The forwarders are connected only on the first call, while window.on does not yet
            // exist, so later calls don't stack them. The final loop clears every handler, so one
            // test's handler never fires in the next.
            Js("window.pane = app.liveSupportPaneViewModel(); window.tab = function (id) { return pane.getTabs().filter(function (t) { return t.id() === id; })[0]; };" +
               "window.contact = tab('contactTab'); if (!window.on) { window.on = {};" +
               " ['onUserAuthenticated', 'onFormValidationFailed', 'onLiveSupportMessageSent'].forEach(function (name) {" +
               "  contact[name].connect(function (e) { if (on[name]) on[name](e); }); }); }" +
               "for (var name in on) on[name] = null;");
        }

        static string Get(string url)
        {
            using (var client = new WebClient())
                return client.DownloadString(url);
        }

        [Fact]
        public void QuickHelpShowsTheShippedTopicsAndAnswersWithTheProductName()
        {
            UseHome();
            ContactTab();
            Js("window.help = tab('helpTab'); window.topics = help.topics();");
            Assert.Equal("Getting started|Support", Js("topics.map(function (t) { return t.text(); }).join('|')"));
            Assert.Equal("What does MacCleaner2 do?", Js("topics[0].items()[0].text()"));

            Js("help.selectQuestion(topics[0].items()[0])");
            var answer = Js("help.quickHelpViewModel().getUpdateInfo()");
            Assert.Contains("MacCleaner2 finds the junk", answer);
            Assert.Contains("Scan your Mac with Find", answer);
            // The pane hidden and shown again on the help tab shows the selected answer again.
            Js("pane.selectTab(help); window.footer = app.footerViewModel(); if (pane.isVisible()) footer.toggleLiveSupport(); footer.toggleLiveSupport();");
            Assert.Equal("true", Js("String(help.quickHelpViewModel().isVisible())"));
            Js("help.toggleTopic(topics[1])");
            Assert.Equal("true", Js("String(topics[1].isOpened())"));
        }

        [Fact]
        public void TheFeedbackFormChecksItsFieldsAndDeliversTheMessage()
        {
            using (var server = new ChatServer(FreePort()))
            using (UseServer(server.BaseUrl))
            {
                server.Start();
                ContactTab();
                // An address that is not an email and a blank message together make two form
                // errors.
                Assert.Equal("2", Await("on.onFormValidationFailed = function (e) { r = e.formErrors.length; }; contact.sendMessage('Ann', 'not an email', ' ')"));
                Assert.Equal("true", Await("on.onLiveSupportMessageSent = function (e) { r = e.isMessageSent; }; contact.sendMessage('Ann', 'ann@example.com', 'Please help')"));
                // The server's support page shows the delivered form with its comment field.
                Assert.Contains("comments=Please help", Get(server.BaseUrl + "support"));
            }
        }

        [Fact]
        public void AChatMessageReachesSupportAndTheReplyComesBack()
        {
            using (var server = new ChatServer(FreePort()))
            using (UseServer(server.BaseUrl))
            {
                server.Start();
                ContactTab();
                // On authentication the handler keeps the chat client, records the texts received
                // and seen, and loads history. History arriving sets r, so the credentials call
                // resolves to "connected".
                Js("window.received = ''; window.seen = ''; on.onUserAuthenticated = function (e) {" +
                   " window.chat = e.chatClient; chat.onMessagesReceived.connect(function (list) { received += list.map(function (m) { return m.text(); }).join(); });" +
                   " chat.onMessageSeen.connect(function (m) { seen += m.text(); }); chat.onHistoryReceived.connect(function () { r = 'connected'; }); chat.loadHistory(); };");
                Assert.Equal("connected", Await("contact.sendUserCredentials('Ann', '555', 'ann@example.com')"));
                // The first space-separated word of the support page is taken as this
                // conversation's id.
                var conversation = Get(server.BaseUrl + "support").Split(' ')[0];
                // A message of the conversation that this session never held, as one sent in an earlier session.
                using (var client = new WebClient())
                    client.UploadString(server.BaseUrl + "chat/" + conversation + "/send", "{\"type\":\"User\",\"text\":\"Earlier\"}");
                // The send resolves with the message's status, which must be Sent.
                Assert.Equal("Sent", Await("chat.onMessageSent.connect(function (e) { r = e.message.status(); }); chat.sendMessage('Hello support')"));

                // Support reads both: the receipt of the message this session never held comes first.
                Assert.Contains("customer : Hello support", Get(server.BaseUrl + "support/" + conversation));
                // seen must equal exactly "Hello support", so the receipt for Earlier adds nothing
                // to it.
                WaitFor(() => Js("seen") == "Hello support");
                using (var client = new WebClient())
                    client.UploadString(server.BaseUrl + "support/" + conversation + "/send", "Hi Ann, how can I help?");
                // Waits for the reply to arrive through the chat client, then checks that it came
                // whole and the chat is still connected.
                WaitFor(() => Js("received") != "");
                Assert.Equal("Hi Ann, how can I help?", Js("received"));
                Assert.Equal("true", Js("String(chat.isConnected())"));
            }
        }

        [Fact]
        public void WithTheServerDownTheChatReportsAFailedConnection()
        {
            // Nothing listens at the free port, so every request to it fails.
            using (UseServer("http://127.0.0.1:" + FreePort() + "/"))
            {
                ContactTab();
                Js("window.state = ''; on.onUserAuthenticated = function (e) {" +
                   " window.chat = e.chatClient; chat.onConnectionStateChanged.connect(function (s) { state = s; });" +
                   " chat.onMessageSendingFailed.connect(function () { r = 'failed'; }); chat.sendMessage('Anybody?'); };");
                // The failed send sets r, and by then the connection-state event has reported
                // "failed".
                Assert.Equal("failed", Await("contact.sendUserCredentials('Ann', '555', 'ann@example.com')"));
                Assert.Equal("failed", Js("state"));
            }
        }

        [Fact]
        public void TheServerOutlivesASessionThatQuitsDuringAPollAndTheNextSessionGetsItsHistory()
        {
            var port = FreePort();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChatServer.exe");
            // Run under mono as a separate process with the port as its argument, so the server's
            // lifetime is not tied to the app sessions.
            using (var server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true }))
            {
                try
                {
                    var settings = "<setting name=\"ChatServerUrl\" value=\"http://127.0.0.1:" + port + "/\"/>";
                    // The same script and the same credentials serve both sessions.
                    const string chat = "js window.contact = app.liveSupportPaneViewModel().getTabs().filter(function (t) { return t.id() === 'contactTab'; })[0];" +
                        " contact.onUserAuthenticated.connect(function (e) { window.chat = e.chatClient; console.log('authenticated');" +
                        " chat.onMessageSent.connect(function (e) { console.log('message ' + e.message.status()); });" +
                        " chat.onHistoryReceived.connect(function (list) { console.log('history ' + list.map(function (m) { return m.text(); }).join()); }); });" +
                        " contact.sendUserCredentials('Ann', '555', 'gone@example.com')";
                    // Polls until the server answers; a WebException means it is not listening
                    // yet.
                    WaitFor(() => { try { return Get("http://127.0.0.1:" + port + "/support") != null; } catch (WebException) { return false; } });
                    using (var program = new RunningProgram(settings))
                    {
                        program.Send(chat);
                        Assert.True(program.WaitForOutput("authenticated"));
                        program.Send("js chat.sendMessage('Before I go')");
                        Assert.True(program.WaitForOutput("message Sent"));
                        // Quits through the app menu while the chat is connected, and the program
                        // must exit within 20000 ms.
                        program.Send("menu Quit MacCleaner2");
                        Assert.True(program.HasExited(20000));
                    }
                    // The poll the app left open times out (3 s), and its answer goes to a client that has gone.
                    Thread.Sleep(4000);
                    // The server process must still be running after the abandoned poll.
                    Assert.False(server.HasExited);

                    using (var program = new RunningProgram(settings))
                    {
                        program.Send(chat);
                        Assert.True(program.WaitForOutput("authenticated"));
                        program.Send("js chat.loadHistory()");
                        // The second session's history must hold the message the first session
                        // sent before quitting.
                        Assert.True(program.WaitForOutput("history Before I go"));
                    }
                }
                finally
                {
                    // Kills the server whether or not the test passed, so the process does not
                    // keep running after it.
                    if (!server.HasExited)
                        server.Kill();
                }
            }
        }
    }
}
