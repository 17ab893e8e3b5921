using System;
using System.IO;
using System.Linq;
using System.Threading;
using AndroidHost;
using GenesisShared;
using SavvyServer;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>
    /// One phone for the whole test run (the app's hubs are process-wide, as on a phone): the
    /// server stand-in on this machine, and the app booted, provisioned and on its main screen.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        /// <summary>The server's port: 5222 as the app dials it, unless VOICECLIENT_PORT says otherwise.</summary>
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("VOICECLIENT_PORT") ?? "5222");
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "savvy-tests-" + Guid.NewGuid().ToString("N"));

        public PhoneFixture()
        {
            Server = new Server(new ServerSettings {
                Port = Port, DataDir = Path.Combine(Root, "server"), EchoToConsole = false,
                RingDelaySeconds = 0.5, NoAnswerTimeoutSeconds = 3, IncomingRingTimeoutSeconds = 3,
                Products = ServerSettings.Load().Products });
            Server.Start();
            Phone = Phone.Boot(typeof(Savvy.Android.SavvyApp).Assembly, AppContext.BaseDirectory, Path.Combine(Root, "phone"));
            Phone.Launch();
            WaitUntil(() => StateHub.Instance.HasCredential && EventHub.Instance.XmppConnected(), "the device to be provisioned and logged in");
            Username = StateHub.Instance.Username;
        }

        public Server Server { get; private set; }

        /// <summary>A new server on the same data (as after a restart of the service).</summary>
        public void Restart(ServerSettings settings)
        {
            Server = new Server(settings);
            Server.Start();
        }
        public Phone Phone { get; }
        public string Username { get; }

        public void Do(string command) => Phone.Do(command);

        public void WaitUntil(Func<bool> condition, string what, int timeoutMillis = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            while (!condition())
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("Timed out waiting for " + what + "\n" + Phone.Screen());
                Thread.Sleep(50);
            }
        }

        /// <summary>The screen once it shows the text (then settled, as a person would look before acting).</summary>
        public string WaitForScreen(string text, int timeoutMillis = 15000)
        {
            string screen = null;
            WaitUntil(() => (screen = Phone.Screen()).Contains(text), "'" + text + "' on screen", timeoutMillis);
            Phone.WaitIdle();
            return screen;
        }

        /// <summary>Back to the main screen, as pressing back until it shows.</summary>
        public void Home()
        {
            for (int i = 0; i < 10 && Phone.TopActivity?.GetType() != typeof(Savvy.Android.SavvyMainActivity); i++)
            {
                if (Phone.TopActivity == null) Phone.Launch(); else Phone.Back();
                Phone.WaitIdle();
            }
            Assert.IsType<Savvy.Android.SavvyMainActivity>(Phone.TopActivity);
        }

        public void Dispose()
        {
            Server.Stop();
            Assert.True(Phone.Crashes.Count == 0, string.Join("\n", Phone.Crashes));
        }
    }

    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture> { }
}
