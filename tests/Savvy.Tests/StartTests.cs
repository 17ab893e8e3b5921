/*
 * Tests that drive the phone app end to end, either by launching its start program as a separate
 * process and typing commands into it, or through the shared PhoneFixture, whose phone and server
 * stay up across the "Phone" collection. The connectivity test stops the server and brings it back
 * with the settings it read first. The push test subscribes to the shared EventHub and removes its
 * handler in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GenesisShared;
using NLog;
using SavvyServer;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>Step 2: the app starts, provisions its device, connects and shows its main screen.</summary>
    [Collection("Phone")]
    public class StartTests
    {
        readonly PhoneFixture _f;
        public StartTests(PhoneFixture f) { _f = f; }

        /// <summary>The phone as a person runs it: the start program, its typed commands and its printed screens.</summary>
        static string RunPhone(string dataDir, params string[] commands)
        {
            // Runs savvy-phone.dll from the test output directory against the given data
            // directory, with its standard streams redirected so the commands can be typed in.
            var start = new ProcessStartInfo("dotnet", "savvy-phone.dll --data " + dataDir) {
                WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                foreach (var command in commands) process.StandardInput.WriteLine(command);
                // "quit" always follows the caller's commands so the program ends. Without it,
                // WaitForExit would run out its 60 s and the assertion would fail.
                process.StandardInput.WriteLine("quit");
                // Reading starts before the wait, so a full output pipe cannot stall the child
                // while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEndAsync();
                Assert.True(process.WaitForExit(60000), "the phone did not quit");
                return output.Result;
            }
        }

        [Fact]
        public void FirstRunProvisionsThenSecondRunLogsInWithTheKeptCredential()
        {
            // Both runs share this data directory, so the second run finds the credential the
            // first one provisioned.
            var dir = Path.Combine(PhoneFixture.Root, "phone-runs");
            var first = RunPhone(dir, "wait 3000", "screen", "tab 2");
            Assert.Contains("[screen] OnboardingActivity", first);
            Assert.Contains("Device provisioned", first);
            Assert.Contains("== SavvyMainActivity | title: Recents", first);
            Assert.Contains("== SavvyMainActivity | title: Account", first);
            // This comes from the "screen" command, which runs before "tab 2" switches to the
            // Account title.
            Assert.Contains("tabs: *0:", first);

            // The second run must skip onboarding and provisioning and log straight in, landing on
            // the Contacts title.
            var second = RunPhone(dir, "wait 1500", "screen");
            Assert.DoesNotContain("OnboardingActivity", second);
            Assert.DoesNotContain("Device provisioned", second);
            Assert.Contains("as u", second);
            Assert.Contains("== SavvyMainActivity | title: Contacts", second);
        }

        [Fact]
        public void AnAccountLinkShowsTheAccountTabAndOtherLinksLeaveTheTab()
        {
            _f.Home();
            // Home and tab 0 give a known start. The recent link is checked at once, while the
            // account link is waited for until "*2:" appears.
            _f.Do("tab 0");
            _f.Do("open savvy://view/recent");
            Assert.Contains("title: Recents", _f.Phone.Screen());
            _f.Do("open savvy://view/account");
            Assert.Contains("title: Account", _f.WaitForScreen("*2:"));
        }

        [Fact]
        public void AConnectivityChangeReconnectsAfterTheServerRestarts()
        {
            // The settings are read before Stop, so Restart brings the server back as it was.
            var settings = _f.Server.Settings;
            _f.Server.Stop();
            // Broadcasting only after the drop is seen means the broadcast finds the server
            // unreachable, so ReachabilityStatus reads false.
            _f.WaitUntil(() => !EventHub.Instance.XmppConnected(), "the connection to drop");
            _f.Do("broadcast android.net.conn.CONNECTIVITY_CHANGE");
            Assert.False(StateHub.Instance.ReachabilityStatus);
            _f.Restart(settings);
            _f.Do("broadcast android.net.conn.CONNECTIVITY_CHANGE");
            _f.WaitUntil(() => EventHub.Instance.XmppConnected(), "the connection to come back");
            Assert.True(StateHub.Instance.ReachabilityStatus);
        }

        [Fact]
        public void APushedMessageAndABootReachTheApp()
        {
            Dictionary<string, object> pushed = null;
            Action<Dictionary<string, object>> handler = message => pushed = message;
            EventHub.Instance.PushNotificationReceived += handler;
            try
            {
                _f.Do("broadcast com.google.android.c2dm.intent.RECEIVE payload={\"call\":\"waiting\"}");
                _f.WaitUntil(() => pushed != null, "the pushed message");
                Assert.Equal("waiting", pushed["call"]);
                pushed = null;
                // The payload's "from" key collides with the from=12345 extra. The delivered
                // message must still carry the payload's "call" value.
                _f.Do("broadcast com.google.android.c2dm.intent.RECEIVE payload={\"call\":\"held\",\"from\":\"service\"} from=12345");
                _f.WaitUntil(() => pushed != null, "the message whose payload shares a key with an extra");
                Assert.Equal("held", pushed["call"]);
            }
            finally { EventHub.Instance.PushNotificationReceived -= handler; }
            // A boot broadcast must not add any notes.
            var notes = _f.Phone.Notes.Count;
            _f.Do("broadcast android.intent.action.BOOT_COMPLETED");
            Assert.Equal(notes, _f.Phone.Notes.Count);
        }

        [Fact]
        public void AnApiCallGetsItsReplyItsErrorOrItsTimeout()
        {
            var api = _f.Phone.Run(() => new MagellanAPI());
            Dictionary<string, object> reply = null;
            MagellanAPI.ErrorCode? error = null;
            bool timedOut = false;
            // All three calls run inside Phone.Run and share one error variable. Echo only sets
            // reply, the unknown endpoint sets BAD_REQUEST, and the keepalive passes no error
            // callback, so only its 1 s timeout flag changes.
            _f.Phone.Run(() => {
                api.Echo(new Dictionary<string, object> { { "Hello", "world" } }, r => reply = r, (code, reason, message) => error = code);
                api.CallAPI("no.such.endpoint", new Dictionary<string, object>(), r => { }, (code, reason, message) => error = code);
                api.CallAPI("call.keepalive", new Dictionary<string, object> { { "Uuid", "none" } }, r => { }, null, () => timedOut = true, responseTimeout: 1);
            });
            _f.WaitUntil(() => reply != null && error != null && timedOut, "the reply, the error and the timeout");
            Assert.Equal("world", reply["Hello"]);
            Assert.Equal(MagellanAPI.ErrorCode.BAD_REQUEST, error);
        }

        [Fact]
        public void RemoteTraceSendsLogLinesToTheAddressAndKeepsIt()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "tcp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                Logging.SetRemoteTraceStatus(true, address);
                // Enabling tracing keeps the address in the Keychain under TraceAddress.
                Assert.Equal(address, Keychain.Instance.Get("TraceAddress"));
                LogManager.GetLogger("Test").Info("traced line");
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                {
                    // Each blocking ReadLine gives up after 5 s instead of hanging while it waits
                    // for "traced line".
                    client.ReceiveTimeout = 5000;
                    var lines = new List<string>();
                    while (!string.Join("\n", lines).Contains("traced line")) lines.Add(reader.ReadLine());
                    // Disabling clears the kept address, and the stream then ends with a line
                    // saying remote logging will be disabled.
                    Logging.SetRemoteTraceStatus(false, null);
                    Assert.Null(Keychain.Instance.Get("TraceAddress"));
                    while (!lines[lines.Count - 1].Contains("remote logging will be disabled")) lines.Add(reader.ReadLine());
                }
            }
            finally { listener.Stop(); }
        }
    }
}
