// Stand-in for the calling service's call switch: outgoing calls to phone numbers (with a
// scripted far end) and to app users (bridged), incoming calls from the console, and billing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SavvyServer
{
    public partial class Server
    {
        const int Ringing = 3, Terminate = 16, Busy = 12, InProgress = 17, Incoming = 2;
        readonly List<Call> _calls = new List<Call>();
        readonly Dictionary<string, string> _farEnd = new Dictionary<string, string>();   // number -> behaviour
        readonly List<(DateTime at, Action act)> _timers = new List<(DateTime, Action)>();
        int _nextCallId;
        uint _nextIncomingId = 100000;

        void After(double seconds, Action act) => _timers.Add((DateTime.UtcNow.AddSeconds(seconds), act));

        void TimerLoop()
        {
            while (_running)
            {
                Thread.Sleep(20);
                lock (_lock)
                {
                    var now = DateTime.UtcNow;
                    var due = _timers.Where(t => t.at <= now).ToList();
                    _timers.RemoveAll(t => t.at <= now);
                    foreach (var t in due)
                        try { t.act(); } catch (Exception e) { Print("Timer error: " + e.Message); }
                }
            }
        }

        static void SendState(Leg leg, int state) => leg.Session?.Send($"STATE {leg.ClientId} {state} {leg.Jid}");

        // ---- from the app ----

        void OnCall(Session s, uint id, string jid, string tracker)
        {
            var u = s.User;
            var c = new Call
            {
                Id = ++_nextCallId, Direction = "out", From = u?.Username ?? "guest", To = jid, Started = DateTime.UtcNow,
                Uuid = tracker, LastKeepAlive = DateTime.UtcNow,
                A = new Leg { Session = s, User = u, ClientId = id, Jid = jid, Uuid = tracker }
            };
            _calls.Add(c);
            var at = jid.IndexOf('@');
            string local = at < 0 ? jid : jid.Substring(0, at), domain = at < 0 ? "" : jid.Substring(at + 1).Split('/')[0];
            if (u == null) { Fail(c, "CALL_REJECTED", "guests cannot call"); return; }
            if (domain == "pstn.bridelin.io" && local.StartsWith("+"))
            {
                c.Number = Digits(local);
                c.To = "+" + c.Number;
                var d = Lookup(c.Number).dest;
                if (d == null) { Fail(c, "NO_ROUTE_DESTINATION", "no route"); return; }
                c.Rate = d.Amount;
                c.Free = u.FreeCall;
                if (!c.Free && u.Balance < c.Rate) { Fail(c, "Low Balance", $"balance {u.Balance} < rate {c.Rate}"); return; }
                Print($"Call {c.Id}: {u.Username} -> {c.To} ({d.Name}, {c.Rate}/min{(c.Free ? ", free call" : "")})");
                After(Settings.SetupDelaySeconds, () => RingPhone(c));
            }
            else if (domain == "a2a.bridelin.io" && _data.Users.FirstOrDefault(x => x.Blob == local) is User callee)
            {
                c.A2A = c.Free = true;
                c.To = callee.Username;
                Print($"Call {c.Id}: {u.Username} -> {callee.Username} (app to app)");
                After(Settings.SetupDelaySeconds, () => RingUser(c, callee));
            }
            else Fail(c, "NO_ROUTE_DESTINATION", "no route");
        }

        void Fail(Call c, string cause, string why)
        {
            Print($"Call {c.Id}: {c.From} -> {c.To} refused: {why}");
            After(Settings.SetupDelaySeconds, () => Finish(c, cause, Terminate));
        }

        /// <summary>Finds the active call and the side of it that this session knows by id.</summary>
        (Call, Leg) Find(Session s, uint id)
        {
            foreach (var c in _calls.Where(c => c.Active))
            {
                if (c.A?.Session == s && c.A.ClientId == id) return (c, c.A);
                if (c.B?.Session == s && c.B.ClientId == id) return (c, c.B);
            }
            return (null, null);
        }

        void OnAccept(Session s, uint id)
        {
            var (c, leg) = Find(s, id);
            bool callee = c != null && (leg == c.B || (leg == c.A && c.Direction == "in"));
            if (callee && c.State == "ringing") Answer(c);
        }

        void OnDecline(Session s, uint id, bool busy)
        {
            var (c, leg) = Find(s, id);
            if (c == null) return;
            Print($"Call {c.Id}: {leg.User?.Username} declined{(busy ? " (busy)" : "")}");
            Finish(c, busy ? "USER_BUSY" : "CALL_REJECTED", busy ? Busy : Terminate, leg);
        }

        void OnEnd(Session s, uint id)
        {
            var (c, leg) = Find(s, id);
            if (c != null) EndBy(c, leg);
        }

        /// <summary>One side hung up (or went away): the other side hears why.</summary>
        void EndBy(Call c, Leg leg)
        {
            bool caller = leg == c.A && c.Direction == "out";
            string cause = c.State == "answered" ? "NORMAL_CLEARING" : caller ? "No Answer" : "CALL_REJECTED";
            Print($"Call {c.Id}: {leg.User?.Username ?? "?"} hung up");
            Finish(c, cause, Terminate, leg);
        }

        void EndCallsOf(Session s)
        {
            foreach (var c in _calls.Where(c => c.Active).ToList())
                if (c.A?.Session == s) EndBy(c, c.A);
                else if (c.B?.Session == s) EndBy(c, c.B);
        }

        void OnCallControl(Session s, string cmd, uint id, int v)
        {
            var (c, leg) = Find(s, id);
            if (c == null) return;
            if (cmd == "HOLD") { c.Held = v != 0; Print($"Call {c.Id}: {(c.Held ? "on hold" : "resumed")}"); }
            else if (cmd == "MUTE") { c.Muted = v != 0; Print($"Call {c.Id}: {(c.Muted ? "muted" : "unmuted")}"); }
            else if (v >= 0 && v <= 11)
            {
                char digit = v == 10 ? '*' : v == 11 ? '#' : (char)('0' + v);
                c.Digits += digit;
                Print($"DTMF {digit} on call {c.Id} ({(leg == c.A && c.Direction == "out" ? c.To : c.From)})");
            }
        }

        // ---- the far end ----

        void RingPhone(Call c)
        {
            if (c.State != "setup") return;
            c.State = "ringing";
            SendState(c.A, Ringing);
            _farEnd.TryGetValue(c.Number, out var how);
            Print($"Call {c.Id}: {c.To} ringing{(how != null && how != "answer" ? $" (will {how})" : "")}");
            switch (how ?? "answer")
            {
                case "busy": After(Settings.SetupDelaySeconds, () => { if (c.State == "ringing") Finish(c, "USER_BUSY", Busy); }); break;
                case "noanswer": After(Settings.NoAnswerTimeoutSeconds, () => { if (c.State == "ringing") Finish(c, "No Answer", Terminate); }); break;
                case "reject": After(Settings.RingDelaySeconds, () => { if (c.State == "ringing") Finish(c, "CALL_REJECTED", Terminate); }); break;
                default: After(Settings.RingDelaySeconds, () => { if (c.State == "ringing") Answer(c); }); break;
            }
        }

        void RingUser(Call c, User callee)
        {
            if (c.State != "setup") return;
            c.State = "ringing";
            if (callee.Session != null)
            {
                c.B = new Leg { Session = callee.Session, User = callee, ClientId = _nextIncomingId++, Jid = c.A.User.Blob + "@a2a.bridelin.io/1" };
                SendState(c.B, Incoming);
            }
            SendState(c.A, Ringing);
            Print($"Call {c.Id}: {callee.Username} {(callee.Session != null ? "ringing" : "is offline, no answer coming")}");
            var wait = callee.Session != null ? Settings.IncomingRingTimeoutSeconds : Settings.NoAnswerTimeoutSeconds;
            After(wait, () => { if (c.State == "ringing") Finish(c, "No Answer", Terminate); });
        }

        void Answer(Call c)
        {
            c.State = "answered";
            c.AnsweredAt = DateTime.UtcNow;
            SendState(c.A, InProgress);
            if (c.B != null) SendState(c.B, InProgress);
            Print($"Call {c.Id}: answered");
            if (c.A2A || c.Direction == "in") return;
            if (c.Free)
            {
                c.A.User.FreeCall = false;
                Print($"Call {c.Id}: {c.A.User.Username} used the free call");
                Save();
            }
            else Charge(c);
        }

        void Charge(Call c)
        {
            if (c.State != "answered") return;
            var u = c.A.User;
            if (u.Balance < c.Rate) { Print($"Call {c.Id}: balance {u.Balance} is below the rate {c.Rate}"); Finish(c, "Low Balance", Terminate); return; }
            u.Balance -= c.Rate;
            c.Charged += c.Rate;
            Print($"Call {c.Id}: charged {c.Rate} to {u.Username}, balance {u.Balance}");
            Save();
            After(Settings.BillingIntervalSeconds, () => Charge(c));
        }

        /// <summary>
        /// Ends the call: every side but the one that ended it gets the cause message and then
        /// the terminal state.
        /// </summary>
        void Finish(Call c, string cause, int state, Leg except = null)
        {
            if (!c.Active) return;
            c.State = "ended";
            c.Cause = cause;
            c.EndedAt = DateTime.UtcNow;
            foreach (var leg in new[] { c.A, c.B }.Where(l => l != null && l != except))
            {
                var msg = new JObject { ["CallId"] = leg.ClientId, ["Uuid"] = leg.Uuid ?? "", ["Cause"] = cause };
                leg.Session?.Send($"MSG call@call.bridelin.io 1 {Escape(msg.ToString(Formatting.None))}");
                SendState(leg, state);
            }
            Print($"Call {c.Id}: ended, {cause}, talked {Fmt(c.Talked)}, charged {c.Charged}");
            Save();
        }

        // ---- public API for tests (console: call, hangup) ----

        /// <summary>
        /// Rings USER (online) with a call from a phone number ("+15551234567") or from another
        /// user (username); the caller is played by the server.
        /// </summary>
        public Call PlaceIncomingCall(string user, string from)
        {
            lock (_lock)
            {
                var u = Need(user);
                if (u.Session == null) throw new InvalidOperationException(u.Username + " is offline");
                string jid, shown;
                bool a2a = false;
                if (from.StartsWith("+") || from.All(char.IsAsciiDigit)) { shown = "+" + Digits(from); jid = shown + "@pstn.bridelin.io/1"; }
                else { var f = Need(from); shown = f.Username; jid = f.Blob + "@a2a.bridelin.io/1"; a2a = true; }
                var c = new Call
                {
                    Id = ++_nextCallId, Direction = "in", From = shown, To = u.Username, State = "ringing", A2A = a2a, Free = true,
                    Started = DateTime.UtcNow, LastKeepAlive = DateTime.UtcNow, Number = a2a ? null : Digits(from),
                    A = new Leg { Session = u.Session, User = u, ClientId = _nextIncomingId++, Jid = jid }
                };
                _calls.Add(c);
                SendState(c.A, Incoming);
                Print($"Call {c.Id}: {shown} -> {u.Username} ringing (incoming)");
                After(Settings.IncomingRingTimeoutSeconds, () => { if (c.State == "ringing") Finish(c, "No Answer", Terminate); });
                return c;
            }
        }

        /// <summary>The far side ends a call (0 = the latest active one); false if there is none.</summary>
        public bool Hangup(int callId = 0)
        {
            lock (_lock)
            {
                var c = callId == 0 ? _calls.LastOrDefault(x => x.Active) : _calls.FirstOrDefault(x => x.Id == callId && x.Active);
                if (c == null) return false;
                var cause = c.State == "answered" ? "NORMAL_CLEARING" : c.Direction == "out" ? "CALL_REJECTED" : "No Answer";
                Print($"Call {c.Id}: far end hung up");
                Finish(c, cause, Terminate);
                return true;
            }
        }
    }
}
