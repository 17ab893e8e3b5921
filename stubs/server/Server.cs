// Stand-in for the calling service's server: sessions over the line protocol of
// stubs/voiceclient/voiceclient.c, persistence, the console commands and the API for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace SavvyServer
{
    /// <summary>One client connection (one line per command, see voiceclient.c).</summary>
    class Session
    {
        public TcpClient Client;
        public User User;
        public bool Guest, LoggedIn;
        readonly object _write = new object();
        public string Name => User?.Username ?? (Guest ? "guest" : "?");

        public void Send(string line)
        {
            var bytes = Encoding.UTF8.GetBytes(line + "\n");
            lock (_write) { try { Client.GetStream().Write(bytes, 0, bytes.Length); } catch (Exception) { } }
        }
        public void Close() { try { Client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { } try { Client.Close(); } catch (Exception) { } }
    }

    /// <summary>
    /// The calling service: all state sits behind one lock; one thread per connection, one for
    /// accepting, one for timed call events. Printed lines go to the console (if enabled), to Log
    /// and to Printed (raised under the lock).
    /// </summary>
    public partial class Server
    {
        public ServerSettings Settings { get; }
        public int Port { get; private set; }
        public event Action<string> Printed;

        readonly object _lock = new object();
        readonly List<string> _log = new List<string>();
        readonly List<Session> _sessions = new List<Session>();
        readonly List<Country> _countries;
        readonly Random _rnd = new Random();
        SavedData _data = new SavedData();
        TcpListener _listener;
        volatile bool _running;

        public Server(ServerSettings settings = null)
        {
            Settings = settings ?? ServerSettings.Load();
            using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("rates.json"))
            using (var r = new StreamReader(s))
                _countries = JsonConvert.DeserializeObject<RateTable>(r.ReadToEnd()).Countries;
            var file = DataFile;
            if (file != null && File.Exists(file))
                _data = JsonConvert.DeserializeObject<SavedData>(File.ReadAllText(file));
        }

        string DataFile => string.IsNullOrEmpty(Settings.DataDir) ? null : Path.Combine(Settings.DataDir, "server-data.json");

        public void Start()
        {
            _listener = new TcpListener(IPAddress.IPv6Any, Settings.Port);
            _listener.Server.DualMode = true;
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept" }.Start();
            new Thread(TimerLoop) { IsBackground = true, Name = "timers" }.Start();
            Print($"Server listening on port {Port} ({_data.Users.Count} users)");
        }

        public void Stop()
        {
            _running = false;
            try { _listener?.Stop(); } catch (Exception) { }
            lock (_lock)
            {
                foreach (var s in _sessions.ToList()) s.Close();
                _timers.Clear();
                Save();
            }
        }

        // ---- public API for tests (the console commands use the same) ----

        public List<string> Log { get { lock (_lock) return new List<string>(_log); } }

        public List<Call> Calls { get { lock (_lock) return new List<Call>(_calls); } }

        /// <summary>A user by username or by one of its verified numbers (digits, '+' allowed).</summary>
        public User FindUser(string nameOrNumber)
        {
            lock (_lock)
                return _data.Users.FirstOrDefault(u => u.Username == nameOrNumber) ?? OwnerOf(Digits(nameOrNumber));
        }

        /// <summary>Creates an offline app user owning the verified number.</summary>
        public User AddUser(string name, string number)
        {
            lock (_lock)
            {
                var d = Digits(number);
                var u = NewUser(name);
                if (d.Length > 0) { Unverify(d); u.Numbers.Add(new VerifiedNumber { CountryCode = CountryOf(d), PhoneNumber = d }); }
                Print($"Added user {u.Username} ({u.Name}) with +{d}, invite code {u.InviteCode}");
                Save();
                return u;
            }
        }

        public void SetBalance(string user, int amount) { lock (_lock) { Need(user).Balance = amount; Save(); } }
        public void SetFreeCall(string user, bool on) { lock (_lock) { Need(user).FreeCall = on; Save(); } }

        /// <summary>The last PIN sent to a number (digits, '+' allowed), or null.</summary>
        public string LastPin(string number) { lock (_lock) return _lastPin.TryGetValue(Digits(number), out var p) ? p : null; }

        /// <summary>How a phone number answers: answer (default), busy, noanswer, reject.</summary>
        public void SetFarEnd(string number, string behaviour)
        {
            if (!new[] { "answer", "busy", "noanswer", "reject" }.Contains(behaviour)) throw new ArgumentException("answer|busy|noanswer|reject");
            lock (_lock) _farEnd[Digits(number)] = behaviour;
        }

        /// <summary>Runs one console command; what it prints is returned too.</summary>
        public string Command(string line)
        {
            var a = (line ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            lock (_lock)
            {
                int mark = _log.Count;
                try { RunCommand(a); }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException) { Print("Error: " + e.Message); }
                return string.Join("\n", _log.Skip(mark));
            }
        }

        void RunCommand(string[] a)
        {
            switch (a[0])
            {
                case "users":
                    foreach (var u in _data.Users)
                        Print($"{u.Username,-7} {(u.Name == "" ? "-" : u.Name),-16} balance {u.Balance,7} free {(u.FreeCall ? "yes" : "no "),-3} " +
                              $"numbers [{string.Join(", ", u.Numbers.Select(n => "+" + n.PhoneNumber))}] invite code {u.InviteCode} {(u.Online ? "online" : "offline")}");
                    if (_data.Users.Count == 0) Print("no users");
                    break;
                case "calls":
                    foreach (var c in _calls)
                        Print($"call {c.Id} {c.Direction} {c.From} -> {c.To} {c.State} {c.Cause} talked {Fmt(c.Talked)} charged {c.Charged}{(c.Digits == "" ? "" : " dtmf " + c.Digits)}");
                    if (_calls.Count == 0) Print("no calls");
                    break;
                case "call" when a.Length == 3: PlaceIncomingCall(a[1], a[2]); break;
                case "hangup":
                    if (!Hangup(a.Length > 1 ? int.Parse(a[1]) : 0)) Print("No such active call");
                    break;
                case "far" when a.Length == 3: SetFarEnd(a[1], a[2]); Print($"+{Digits(a[1])} will {a[2]}"); break;
                case "balance" when a.Length == 3: SetBalance(a[1], int.Parse(a[2])); Print($"{a[1]} balance {Need(a[1]).Balance}"); break;
                case "free" when a.Length == 3 && (a[2] == "on" || a[2] == "off"): SetFreeCall(a[1], a[2] == "on"); Print($"{a[1]} free call {a[2]}"); break;
                case "adduser" when a.Length >= 3: AddUser(string.Join(" ", a.Skip(1).Take(a.Length - 2)), a[^1]); break;
                case "help":
                    Print("users | calls | call USER FROM (FROM = +number or username) | hangup [CALLID] | far NUMBER answer|busy|noanswer|reject\n" +
                          "balance USER AMOUNT | free USER on|off | adduser NAME NUMBER | help | quit");
                    break;
                default: Print("Unknown command or arguments; type help"); break;
            }
        }

        // ---- helpers ----

        internal void Print(string line)
        {
            lock (_lock)
            {
                _log.Add(line);
                if (Settings.EchoToConsole) Console.WriteLine(line);
                Printed?.Invoke(line);
            }
        }

        User Need(string user) => FindUser(user) ?? throw new ArgumentException("no user " + user);

        static string Digits(string s) => new string((s ?? "").Where(char.IsAsciiDigit).ToArray());
        static string Fmt(TimeSpan t) => $"{(int)t.TotalMinutes:00}:{t.Seconds:00}";

        string RandomToken(int bytes, string alphabet = "0123456789abcdef")
        {
            var sb = new StringBuilder();
            for (int i = 0; i < bytes; i++) sb.Append(alphabet[_rnd.Next(alphabet.Length)]);
            return sb.ToString();
        }

        User NewUser(string name)
        {
            string code;
            do code = RandomToken(6, "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"); while (_data.Users.Any(x => x.InviteCode == code));
            var u = new User
            {
                Username = "u" + (++_data.NextUser), DeviceId = ++_data.NextDevice, Name = name ?? "",
                Balance = Settings.StartBalance, FreeCall = Settings.FreeCall, Blob = RandomToken(24), InviteCode = code
            };
            _data.Users.Add(u);
            return u;
        }

        void Save()
        {
            var file = DataFile;
            if (file == null) return;
            Directory.CreateDirectory(Settings.DataDir);
            File.WriteAllText(file + ".tmp", JsonConvert.SerializeObject(_data, Formatting.Indented));
            File.Move(file + ".tmp", file, true);
        }

        static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>Splits into exactly n fields; the last keeps the rest of the line.</summary>
        static string[] Fields(string s, int n)
        {
            var f = s.Split(' ', n);
            return f.Length == n ? f : f.Concat(Enumerable.Repeat("", n - f.Length)).ToArray();
        }

        // ---- connections ----

        void AcceptLoop()
        {
            while (_running)
            {
                TcpClient c;
                try { c = _listener.AcceptTcpClient(); } catch (Exception) { break; }
                var s = new Session { Client = c };
                lock (_lock) _sessions.Add(s);
                new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "session" }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            try
            {
                var reader = new StreamReader(s.Client.GetStream(), new UTF8Encoding(false));
                string line;
                while (_running && (line = reader.ReadLine()) != null)
                {
                    lock (_lock)
                    {
                        try { if (!HandleLine(s, line.TrimEnd('\r'))) break; }
                        catch (Exception e) { Print($"Error on line from {s.Name}: {e.Message}"); }
                    }
                }
            }
            catch (Exception) { }
            lock (_lock)
            {
                s.Close();
                _sessions.Remove(s);
                EndCallsOf(s);
                if (s.User != null && s.User.Session == s) { s.User.Session = null; Print($"{s.User.Username} offline"); }
            }
        }

        /// <summary>Handles one line from a client; false closes the connection.</summary>
        bool HandleLine(Session s, string line)
        {
            var f = Fields(line, 2);
            string cmd = f[0], rest = f[1];
            if (cmd == "LOGIN") return Login(s, Fields(rest, 2));
            if (!s.LoggedIn) { s.Send("FAIL not-logged-in"); return false; }
            switch (cmd)
            {
                case "MSG":
                    var m = Fields(rest, 3);
                    OnMessage(s, m[0], Unescape(m[2]));
                    break;
                case "CALL":
                    var c = Fields(rest, 3);
                    OnCall(s, uint.Parse(c[0]), c[1], Unescape(c[2]));
                    break;
                case "ACCEPT": OnAccept(s, uint.Parse(rest)); break;
                case "DECLINE": { var d = Fields(rest, 2); OnDecline(s, uint.Parse(d[0]), d[1] == "1"); break; }
                case "END": OnEnd(s, uint.Parse(rest)); break;
                case "HOLD":
                case "MUTE":
                case "DTMF": { var d = Fields(rest, 2); OnCallControl(s, cmd, uint.Parse(d[0]), int.Parse(d[1])); break; }
                case "PING": s.Send("PONG"); break;
                case "LOGOUT": return false;
                default: Print($"Unknown command from {s.Name}: {cmd}"); break;
            }
            return true;
        }

        bool Login(Session s, string[] f)
        {
            string name = f[0], pass = Unescape(f[1]);
            if (name == "anonymous")
            {
                s.Guest = s.LoggedIn = true;
                s.Send("OK");
                return true;
            }
            var u = _data.Users.FirstOrDefault(x => x.Username == name && x.Password == pass);
            if (u == null || string.IsNullOrEmpty(pass))
            {
                Print($"Login refused for {name}");
                s.Send("FAIL not-authorized");
                return false;
            }
            var old = u.Session;
            s.User = u; s.LoggedIn = true; u.Session = s;
            if (old != null && old != s) { EndCallsOf(old); old.User = null; old.Close(); }
            s.Send("OK");
            Print($"{u.Username} online{(old != null ? " (replaced the previous session)" : "")}");
            return true;
        }
    }
}
