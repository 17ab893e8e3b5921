/*
 * These tests pin down the rules the call screens and API code rely on. They run on the booted
 * phone held by the "Phone" collection fixture. Each test builds its own C3CallState, CallHub
 * entries, call records, MagellanAPI instances, contacts or cursors, then checks the text, flags,
 * matches, ids and callbacks the shared classes produce. Data placed in shared singletons
 * (CallHub, the app database, the address book, the contacts provider) is removed in a finally
 * block, so later tests start from the same state. Work that must run on the phone's thread goes
 * through _f.Phone.Run. Timers and replies that arrive later are awaited with _f.WaitUntil, and
 * fixed sleeps show that something does not happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Database;
using Android.OS;
using GenesisAndroid;
using GenesisShared;
using Newtonsoft.Json;
using PhoneNumbers;
using Savvy.Android;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>
    /// The rules the jobs rest on, through the first commit's own classes on the booted phone:
    /// call state, the call hub, call records, the API's request table and the small helpers.
    /// </summary>
    [Collection("Phone")]
    public class RulesTests
    {
        /// <summary>
        /// The fixture is shared by every class in the "Phone" collection. xUnit runs a
        /// collection's tests one at a time, and these tests depend on that because they change
        /// singletons such as CallHub.Instance and StateHub.Instance.
        /// </summary>
        readonly PhoneFixture _f;
        public RulesTests(PhoneFixture f) { _f = f; }

        #region C3CallState

        /// <summary>
        /// Each row sets one native state on a fresh call. Every call here has a number and is not
        /// answered, so a number that ends it (12) turns into "No Answer" with TryAgain set, while
        /// the others keep the starting cause "Ended".
        /// </summary>
        [Theory]
        [InlineData(1, "Contacting", true, "Ended", false)]
        [InlineData(2, "Ringing", false, "Ended", false)]
        [InlineData(3, "Ringing", true, "Ended", false)]
        [InlineData(13, "", true, "Ended", false)]          // 13, 14 and 18 change nothing
        [InlineData(12, "No Answer", true, "No Answer", true)] // ending a call never answered
        public void ANativeStateGivesTheCallsStateDirectionAndCause(int nativeState, string state, bool outbound, string cause, bool tryAgain)
        {
            // The five-argument constructor takes the number, display text, a contact, the a2a
            // flag and a last value that these rows leave null.
            var call = new C3CallState("12015550123", null, null, false, null);
            call.NativeState = nativeState;
            Assert.Equal(state, call.State);
            Assert.Equal(outbound, call.Outbound);
            Assert.Equal(cause, call.Cause);
            Assert.Equal(tryAgain, call.TryAgain);
            // None of these states counts as an answer. Only 17 does, as the next test shows.
            Assert.False(call.IsAnswered);
        }

        [Fact]
        public void AnAnsweredCallTicksFromABackdatedStartUntilItEndsAndKeepsACauseAlreadySet()
        {
            var answered = new C3CallState("12015550123", null, null, false, null);
            var ticks = new List<TimeSpan>();
            answered.TimerElapsed += c => { lock (ticks) ticks.Add(c.Duration); };
            // State 1 comes first, as an outbound call starts, then 17 answers it and starts the
            // timer.
            answered.NativeState = 1;
            answered.NativeState = 17;
            answered.NativeState = 17; // a repeat does not start a second timer
            Assert.Equal("Answered", answered.State);
            Assert.True(answered.IsAnswered);
            // The timer raises TimerElapsed on another thread, so the list is read under the same
            // lock the handler takes.
            _f.WaitUntil(() => { lock (ticks) return ticks.Count > 0; }, "the first tick", 3000);
            // The start is backdated by half a second: the first tick reports its own delay plus half
            // a second.
            Assert.InRange(ticks[0].TotalSeconds, 1.4, 5);

            // Ending an answered call with 12 gives the normal clearing cause and plain "Ended"
            // with no warning. A call never answered gets "No Answer" instead, as in the theory
            // above.
            answered.NativeState = 12;
            Assert.Equal("Ended", answered.State);
            Assert.Equal("NORMAL_CLEARING", answered.NativeCause);
            Assert.Equal("Ended", answered.Cause);
            Assert.False(answered.Warning);
            int ticksAtEnd;
            // The count taken at the end is checked again after the sleep below. An unchanged
            // count proves the end state stopped the timer.
            lock (ticks) ticksAtEnd = ticks.Count;

            // As the voice library reports it: answered from the start, then a cause, then the end.
            var busy = new C3CallState("u42@a2a.bridelin.io/1", 17, 7);
            Assert.Equal("u42@a2a.bridelin.io/1", busy.RemoteJid);
            // The cause is set before the end state. State 15 then keeps "Line is Busy" and
            // TryAgain rather than replacing them with a plain end.
            busy.NativeCause = "USER_BUSY";
            busy.NativeState = 15;
            Assert.Equal("Ended", busy.State);
            Assert.Equal("Line is Busy", busy.Cause);
            Assert.True(busy.TryAgain);

            // Waiting over a second gives a timer that still ran time to add a tick.
            Thread.Sleep(1100);
            lock (ticks) Assert.Equal(ticksAtEnd, ticks.Count);
        }

        [Fact]
        public void AnAnsweredCallStaysEndedThroughASecondEndStateAndStopsTickingWhenItEndsWithout()
        {
            var twice = new C3CallState("12015550123", null, null, false, null);
            // 10 already ends the answered call, and the later 12 must not turn it back into
            // another state or cause.
            foreach (var state in new[] { 1, 17, 10, 12 }) twice.NativeState = state;
            Assert.Equal("Ended", twice.State);

            int ticks = 0;
            var dropped = new C3CallState("12015550123", null, null, false, null);
            dropped.TimerElapsed += c => Interlocked.Increment(ref ticks);
            // 18 changes no state text (see the first theory), yet after it no tick arrives within
            // 1.3 seconds. Here the first tick would otherwise be due after about a second,
            // because of the half-second backdated start.
            foreach (var state in new[] { 1, 17, 18 }) dropped.NativeState = state;
            Thread.Sleep(1300);
            Assert.Equal(0, Volatile.Read(ref ticks));
        }

        [Fact]
        public void ARingbackStoppedAtOnceByTheAnswerDoesNotKeepPlaying()
        {
            // The note count is taken first, so only the sounds made by this test are compared.
            int before = _f.Phone.Notes.Count;
            // From the voice library's thread, as the call service turns ringing and answer into sound;
            // the ringback may start before the answer, but it is stopped by it.
            C3AudioManager.Instance.StartRingbackTone(false);
            C3AudioManager.Instance.StartCall();
            // WaitIdle lets the queued sound work finish before the notes are read.
            _f.Phone.WaitIdle(300);
            var sounds = _f.Phone.Notes.Skip(before).ToList();
            // StopPlay runs after the snapshot, so its own stop notes are not counted.
            C3AudioManager.Instance.StopPlay();
            // Every ringback start must have a matching stop. A ringback started after the
            // answer's stop would leave one more start than stops.
            Assert.Equal(sounds.Count(n => n.StartsWith("[sound] ringback")), sounds.Count(n => n == "[sound] stop ringback"));
        }

        /// <summary>
        /// Causes are matched in either spelling ("Normal Clearing" as well as the native names). A
        /// cause not listed, such as "SIP 488", falls to "Error" with both the warning and TryAgain
        /// set.
        /// </summary>
        [Theory]
        [InlineData("Normal Clearing", "Ended", false, false)]
        [InlineData("No Answer", "No Answer", true, true)]
        [InlineData("USER_BUSY", "Line is Busy", true, true)]
        [InlineData("CALL_REJECTED", "Call Rejected", true, true)]
        [InlineData("Low Balance", "No Minutes Left", true, false)]
        [InlineData("INVALID_NUMBER_FORMAT", "Invalid Number Format", true, false)]
        [InlineData("UNALLOCATED_NUMBER", "Unallocated Number", true, false)]
        [InlineData("NO_ROUTE_DESTINATION", "No Route", true, false)]
        [InlineData("SIP 488", "Error", true, true)]
        public void ACauseGivesItsTextWarningAndTryAgainAfresh(string nativeCause, string cause, bool warning, bool tryAgain)
        {
            var call = new C3CallState("12015550123", null, null, false, null);
            call.NativeCause = "CALL_REJECTED"; // leaves TryAgain set, which the next cause must reset
            call.NativeCause = nativeCause;
            Assert.Equal(cause, call.Cause);
            Assert.Equal(warning, call.Warning);
            Assert.Equal(tryAgain, call.TryAgain);
        }

        /// <summary>
        /// Rows read left to right: number, display text, a2a flag, title set, and the expected
        /// title. A set title beats the display text, the display text beats the raw number, and
        /// with no number the a2a flag chooses "Unknown Savvy" over "Unknown". An empty number
        /// counts as none.
        /// </summary>
        [Theory]
        [InlineData("12015550123", "+1 (201) 555-0123", false, null, "+1 (201) 555-0123")]
        [InlineData("12015550123", null, false, null, "12015550123")]
        [InlineData("12015550123", null, false, "Boss", "Boss")]
        [InlineData(null, null, true, null, "Unknown Savvy")]
        [InlineData("", null, false, null, "Unknown")]
        public void TheTitleFallsBackFromNameToDisplayNumberToNumberToUnknown(string number, string display, bool a2a, string title, string expected)
        {
            var call = new C3CallState(number, display, null, a2a, "blob");
            if (title != null) call.Title = title;
            Assert.Equal(expected, call.Title);
        }

        [Fact]
        public void AContactsNameReplacesAnyTitle()
        {
            // A real contact is added to the device through the fixture. The finally block deletes
            // it even if an assertion fails.
            var id = _f.Phone.Run(() => _f.Phone.Contacts.AddContact("Rules Title", new[] { "2015550142" }, new string[0]));
            try
            {
                // C3Contact.WithContactId is called on the phone's thread, and its result is
                // passed as the constructor's contact.
                var call = new C3CallState("12015550142", "+1 (201) 555-0142", _f.Phone.Run(() => C3Contact.WithContactId(id)), false, null);
                // A title set afterwards is still overridden by the contact's name.
                call.Title = "Set before";
                Assert.Equal("Rules Title", call.Title);
            }
            finally { DeleteContacts(id); }
        }

        #endregion

        #region CallHub

        /// <summary>
        /// Only one stored call, "4420799001", is registered. Each query is normalised and then
        /// compared against its end. An empty query finds nothing, even though every string ends
        /// with an empty string.
        /// </summary>
        [Theory]
        [InlineData("+4420799001", true)]     // a leading + is dropped
        [InlineData("0114420799001", true)]   // so is the international prefix 011
        [InlineData("20799001", true)]        // a stored number ending with the input matches
        [InlineData("4420799002", false)]
        [InlineData("", false)]
        public void ANumberFindsItsCallWithoutPrefixOrByItsEnd(string query, bool found)
        {
            // AddCall returns the registered call. It is removed in finally so the singleton hub
            // holds no leftovers for other tests.
            var call = CallHub.Instance.AddCall("4420799001", null, null, false, null);
            try { Assert.Same(found ? call : null, CallHub.Instance.GetCall(query)); }
            finally { CallHub.Instance.RemoveCall(call); }
        }

        [Fact]
        public void TheFirstSuffixMatchWinsAndAJidOutranksTheCallId()
        {
            var hub = CallHub.Instance;
            // Both numbers end with "7319468250". The lookup on that suffix returns the one added
            // first.
            var first = hub.AddCall("17319468250", null, null, false, null);
            var second = hub.AddCall("447319468250", null, null, false, null);
            // This overload registers a call by jid with two numbers. The second is the call id
            // used by the lookups below.
            var a = hub.AddCall("ua@a2a.bridelin.io/1", 1, 4100000001);
            var b = hub.AddCall("ub@a2a.bridelin.io/1", 1, 4100000002);
            try
            {
                Assert.Same(first, hub.GetCall("7319468250"));
                // The jid matches a even though the id given is b's, so a jid takes precedence
                // over the call id.
                Assert.Same(a, hub.GetCall("ua@a2a.bridelin.io/1", 4100000002));
                // With no jid, the lookup falls back to the call id.
                Assert.Same(b, hub.GetCall(null, 4100000002));
                // An empty jid is treated like a missing one.
                Assert.Same(a, hub.GetCall("", 4100000001));
                // A jid that matches no call gives null, rather than falling back to the id that
                // would find a.
                Assert.Null(hub.GetCall("nobody@a2a.bridelin.io/1", 4100000001));
                // GetLatestCall returns the call added most recently, b.
                Assert.Same(b, hub.GetLatestCall());
            }
            finally { foreach (var c in new[] { first, second, a, b }) hub.RemoveCall(c); }
        }

        #endregion

        #region C3CallRecord

        [Fact]
        public async Task RecordsMergeWithinADayByContactOrByNumberWhenNeitherHasOne()
        {
            // A fixed day in the past keeps these records apart from any real ones in the
            // database.
            var day = new DateTime(2001, 3, 4);
            // The local helper builds a record with just the fields the merge looks at. Its
            // outcome defaults to a connected outgoing call.
            C3CallRecord Record(DateTime time, string number, long? contact, C3CallRecord.CallOutcome outcome = C3CallRecord.CallOutcome.OUT_CONNECTED) =>
                new C3CallRecord { Time = time, PhoneNumber = number, ContactId = contact, Outcome = outcome };
            var records = new[] {
                Record(day.AddHours(10), "900111", null),
                Record(day.AddHours(9), "900111", null, C3CallRecord.CallOutcome.IN_MISSED), // same number, no contacts
                Record(day.AddHours(8), "900222", 990001),
                Record(day.AddHours(7), "900333", 990001),  // same contact, other number
                Record(day.AddHours(6), "900111", null),    // a different caller came between
                Record(day.AddHours(5), "900111", 990002),  // only one side has a contact
                Record(day.AddHours(-1), "900111", 990002), // same contact, the day before
            };
            // Records go into the app's shared database so GetEnrichedListAsync reads them. Each
            // is deleted again in finally.
            var db = StateHub.Instance.Database;
            foreach (var r in records) await db.InsertAsync(r);
            try
            {
                // The list is filtered to the fixed day's year, so other rows in the database
                // cannot change the expected order.
                var mine = (await C3CallRecord.GetEnrichedListAsync()).Where(r => r.Time.Year == 2001).ToList();
                // Trace, newest first. Record 1 folds into 0 (same number, neither has a contact).
                // Record 3 folds into 2 (same contact, other number). Record 4 stays apart from 0
                // because another caller came between. Record 5 stays apart from 4 because only 5
                // has a contact. Record 6 stays apart from 5 because it falls on the previous day.
                Assert.Equal(new[] { 0, 2, 4, 5, 6 }.Select(i => records[i].Id), mine.Select(r => r.Id));
                Assert.Equal(new[] { records[1].Id }, mine[0].Repeats.Select(r => r.Id));
                Assert.Equal(new[] { records[3].Id }, mine[1].Repeats.Select(r => r.Id));
                // A record that absorbed nothing keeps Repeats null, not an empty list.
                Assert.All(mine.Skip(2), r => Assert.Null(r.Repeats));
                // The head is an outgoing connected call and its one repeat was a missed incoming
                // call. The group text follows the head and counts head plus repeats: 1 + 1 = 2.
                Assert.Equal("2 Outgoing Calls", mine[0].FormatConsolidatedEventString());
            }
            finally { foreach (var r in records) await db.DeleteAsync(r); }
        }

        /// <summary>
        /// The group count is repeats plus one: 2 repeats give "3 ...". With no repeats the group
        /// text is the singular form without a number. A cancelled call is grouped as an outgoing
        /// one. A missed call's own text differs from its group's.
        /// </summary>
        [Theory]
        [InlineData(C3CallRecord.CallOutcome.OUT_DIALED, 0, "Outgoing Call", "Outgoing Call")]
        [InlineData(C3CallRecord.CallOutcome.OUT_CANCELLED, 2, "Cancelled", "3 Outgoing Calls")]
        [InlineData(C3CallRecord.CallOutcome.IN_RECEIVED, 1, "Incoming Call", "2 Incoming Calls")]
        [InlineData(C3CallRecord.CallOutcome.IN_MISSED, 2, "Missed Savvy Call", "3 Missed Calls")]
        [InlineData(C3CallRecord.CallOutcome.IN_MISSED, 0, "Missed Savvy Call", "Missed Call")]
        public void AnOutcomeNamesTheEventAndTheGroupCountsItsRepeats(C3CallRecord.CallOutcome outcome, int repeats, string eventText, string groupText)
        {
            var record = new C3CallRecord { Outcome = outcome };
            // Repeats is only assigned when there are some, matching the null that the merge
            // leaves on a lone record.
            if (repeats > 0) record.Repeats = Enumerable.Range(0, repeats).Select(i => new C3CallRecord()).ToList();
            Assert.Equal(eventText, record.FormatEventString());
            Assert.Equal(groupText, record.FormatConsolidatedEventString());
        }

        /// <summary>
        /// Only connected outcomes show a duration. Seconds are divided into minutes rounded up: 60
        /// gives 1 minute, 61 gives 2. Zero stays "0 minute".
        /// </summary>
        [Theory]
        [InlineData(C3CallRecord.CallOutcome.IN_RECEIVED, 30, "")]    // unanswered, missed or cancelled: no text
        [InlineData(C3CallRecord.CallOutcome.OUT_CONNECTED, 0, "0 minute")]
        [InlineData(C3CallRecord.CallOutcome.OUT_CONNECTED, 60, "1 minute")]   // any 1..60 s is one minute
        [InlineData(C3CallRecord.CallOutcome.IN_CONNECTED, 61, "2 minutes")]   // longer rounds up
        public void ADurationShowsInWholeMinutesRoundedUp(C3CallRecord.CallOutcome outcome, int seconds, string expected)
        {
            Assert.Equal(expected, new C3CallRecord { Outcome = outcome, Duration = seconds }.FormatDurationString());
        }

        /// <summary>
        /// The unit stays singular for 0 and 1 minute. Both helpers share that rule, and the second
        /// adds "available".
        /// </summary>
        [Theory]
        [InlineData(0, "0 minute", "0 minute available")]    // singular up to 1, zero included
        [InlineData(2, "2 minutes", "2 minutes available")]
        public void TalkTimeIsSingularUpToOneMinute(int minutes, string talkTime, string available)
        {
            Assert.Equal(talkTime, C3CallRecord.FormatTalkTime(minutes));
            Assert.Equal(available, C3CallRecord.FormatTalkTimeAvailable(minutes));
        }

        #endregion

        #region MagellanAPI

        /// <summary>Records what an API request's callbacks are given (success and error on the UI thread, timeouts on a timer's).</summary>
        sealed class Probe
        {
            /// <summary>
            /// Callbacks arrive on other threads, so the lists are changed under a lock on the
            /// probe. The properties below return copies taken under the same lock.
            /// </summary>
            readonly List<Dictionary<string, object>> _replies = new List<Dictionary<string, object>>();
            readonly List<string> _errors = new List<string>();
            int _timeouts;
            public void Success(Dictionary<string, object> reply) { lock (this) _replies.Add(reply); }
            /// <summary>
            /// Code, reason and message are joined with "|" so one string can be compared. A null
            /// reason or message shows as nothing between the bars.
            /// </summary>
            public void Error(MagellanAPI.ErrorCode code, string reason, string message) { lock (this) _errors.Add(code + "|" + reason + "|" + message); }
            public void Timeout() => Interlocked.Increment(ref _timeouts);
            public List<Dictionary<string, object>> Replies { get { lock (this) return _replies.ToList(); } }
            public List<string> Errors { get { lock (this) return _errors.ToList(); } }
            public int Timeouts => Volatile.Read(ref _timeouts);
        }

        /// <summary>
        /// CallAPI writes a "RequestId" into the dictionary it is given, so each request needs a
        /// fresh one.
        /// </summary>
        static Dictionary<string, object> Request() => new Dictionary<string, object> { { "Uuid", "none" } };

        /// <summary>A reply from the API as the voice library hands it on, once the app has routed it.</summary>
        void Deliver(object reply)
        {
            // The reply is serialised to JSON and passed to EventHub as a message from the API's
            // address, the same path a real reply takes.
            EventHub.Instance.XmppMessageReceived("call.keepalive@api.bridelin.io", 1, JsonConvert.SerializeObject(reply));
            // An empty action run on the phone's thread waits behind whatever routing the message
            // queued there. Callbacks have therefore run before the caller asserts.
            _f.Phone.Run(() => { });
        }

        [Fact]
        public void RequestIdsAreTheInstancesSignatureAndASequenceThatEveryCallAdvances()
        {
            var probe = new Probe();
            var echoed = new Dictionary<string, object> { { "Hello", "world" } };
            var direct = new Dictionary<string, object>();
            _f.Phone.Run(() => {
                var a = new MagellanAPI();
                var b = new MagellanAPI();
                a.Echo(echoed, probe.Success, probe.Error);
                // KeepAlive uses up sequence 2 without a callback. That is why the CallAPI call
                // after it replies with sequence 3.
                a.KeepAlive("none"); // untracked, still takes an id
                a.CallAPI("echo", new { PhoneNumber = "1", Instance = "skipped" }, probe.Success);
                b.CallAPI("echo", direct, probe.Success);
            });
            _f.WaitUntil(() => probe.Replies.Count == 3, "three echoes", 5000);
            var replies = probe.Replies;
            var ids = replies.Select(r => r["RequestId"].ToString().Split('.')).ToList();
            long signature = long.Parse(ids[0][0]);
            Assert.Equal(new[] { "1", "3", "1" }, ids.Select(id => id[1]));
            Assert.Equal(signature, long.Parse(ids[1][0]));
            Assert.Equal(signature + 1, long.Parse(ids[2][0]));
            // Echo leaves the caller's dictionary untouched, while CallAPI below writes the id
            // into the dictionary passed to it.
            Assert.False(echoed.ContainsKey("RequestId"));
            Assert.Equal(replies[2]["RequestId"], direct["RequestId"]);
            // With an anonymous object, PhoneNumber is sent but the Instance property is not, so
            // the echoed reply lacks it.
            Assert.Equal("1", replies[1]["PhoneNumber"]);
            Assert.False(replies[1].ContainsKey("Instance"));
        }

        [Fact]
        public void AReplyAnswersOnlyItsPendingRequestOnceAndTheTimerEndsAnUnansweredOne()
        {
            var answered = new Probe();
            var unanswered = new Probe();
            var untracked = new Probe();
            var api = _f.Phone.Run(() => new MagellanAPI());
            var request = Request();
            var late = Request();
            _f.Phone.Run(() => {
                api.CallAPI("call.keepalive", request, answered.Success, answered.Error, answered.Timeout, responseTimeout: 1);
                api.CallAPI("call.keepalive", late, unanswered.Success, unanswered.Error, unanswered.Timeout, responseTimeout: 1);
                // Without a success callback nothing is tracked: the server's error and the timer go unheard.
                api.CallAPI("no.such.endpoint", new Dictionary<string, object>(), null, untracked.Error, untracked.Timeout, responseTimeout: 1);
            });
            var id = request["RequestId"].ToString();
            // An id with an extra character does not match the pending one, and a reply with no id
            // is ignored.
            Deliver(new { RequestId = id + "9", Amount = 1 });
            Deliver(new { Amount = 2 });
            Deliver(new { RequestId = id, Amount = 3 });
            // The second reply with the same id is dropped, because the first one ended the
            // request.
            Deliver(new { RequestId = id, Amount = 4 });
            Assert.Equal(new[] { 3 }, answered.Replies.Select(r => Convert.ToInt32(r["Amount"])));

            // The unanswered request's timer fires once, with responseTimeout set to 1. The wait
            // allows up to three seconds.
            _f.WaitUntil(() => unanswered.Timeouts == 1, "the timeout", 3000);
            Deliver(new { RequestId = late["RequestId"], Amount = 5 });
            Thread.Sleep(300);
            Assert.Empty(unanswered.Replies);
            // The answered request never reports a timeout, so answering it stopped its timer.
            Assert.Equal(0, answered.Timeouts);
            Assert.Empty(untracked.Errors);
            Assert.Equal(0, untracked.Timeouts);
        }

        [Fact]
        public void AMultiResponseRequestTakesEveryReplyUntilAnErrorOrItsTimerAndErrorsGiveTheirType()
        {
            var multi = new Probe();
            var failed = new Probe();
            var typed = new Probe();
            var odd = new Probe();
            var api = _f.Phone.Run(() => new MagellanAPI());
            var requests = new[] { Request(), Request(), Request(), Request() };
            _f.Phone.Run(() => {
                api.CallAPI("call.keepalive", requests[0], multi.Success, multi.Error, multi.Timeout, true, 1);
                api.CallAPI("call.keepalive", requests[1], failed.Success, failed.Error, failed.Timeout, true, 1);
                api.CallAPI("call.keepalive", requests[2], typed.Success, typed.Error, typed.Timeout, false, 1);
                api.CallAPI("call.keepalive", requests[3], odd.Success, odd.Error, odd.Timeout, false, 1);
            });
            var ids = requests.Select(r => r["RequestId"]).ToArray();
            Deliver(new { RequestId = ids[0], Part = 1 });
            Deliver(new { RequestId = ids[0], Part = 2 });
            // An error type of "503" becomes SERVICE_UNAVAILABLE with an empty reason and message.
            // The error ends the request, so the following part is not delivered.
            Deliver(new { RequestId = ids[1], Error = new { Type = "503" } });
            Deliver(new { RequestId = ids[1], Part = 3 });
            Deliver(new { RequestId = ids[2], Error = new { Type = "USER_ERROR", Reason = "LOW_BALANCE", Message = "Add credit" } });
            // An unknown error type becomes code 0, and the reason is still passed on.
            Deliver(new { RequestId = ids[3], Error = new { Type = "NO_SUCH_TYPE", Reason = "x" } });
            Assert.Equal(2, multi.Replies.Count);
            Assert.Equal(new[] { "SERVICE_UNAVAILABLE||" }, failed.Errors);
            Assert.Empty(failed.Replies);
            Assert.Equal(new[] { "USER_ERROR|LOW_BALANCE|Add credit" }, typed.Errors);
            Assert.Equal(new[] { "0|x|" }, odd.Errors);

            // The timer ends the multi-response one.
            _f.WaitUntil(() => multi.Timeouts == 1, "the timeout", 3000);
            // After the multi-response request times out, further parts for its id go unheard.
            Deliver(new { RequestId = ids[0], Part = 4 });
            Thread.Sleep(200);
            Assert.Equal(2, multi.Replies.Count);
            // Requests ended by an error do not also time out later.
            Assert.Equal(0, failed.Timeouts + typed.Timeouts + odd.Timeouts);
        }

        [Fact]
        public void AResendRepeatsPendingRequestsWithTheirIdsAndAResetTimesThemOut()
        {
            var pending = new Probe();
            var after = new Probe();
            var api = _f.Phone.Run(() => new MagellanAPI());
            var request = new Dictionary<string, object> { { "Hello", "again" } };
            _f.Phone.Run(() => {
                // Multiple responses are allowed here, so both the original echo and the echo of
                // the resend reach the success callback. The timeout of 10 keeps the timer out of
                // the way.
                api.CallAPI("echo", request, pending.Success, pending.Error, pending.Timeout, multipleResponse: true, responseTimeout: 10);
                api.ResendRequests();
            });
            _f.WaitUntil(() => pending.Replies.Count == 2, "the reply and the resent one's", 5000);
            // The resend reuses the pending request's id rather than taking a new one.
            Assert.All(pending.Replies, r => Assert.Equal(request["RequestId"], r["RequestId"]));

            // Reset reports a timeout for every pending request, here exactly once.
            _f.Phone.Run(api.Reset);
            Assert.Equal(1, pending.Timeouts);
            _f.Phone.Run(() => {
                api.ResendRequests(); // nothing is pending any more
                api.Echo(new Dictionary<string, object>(), after.Success, after.Error);
            });
            // A later echo shows the instance still works after the reset. By the time it arrives,
            // the earlier resend had nothing left to send.
            _f.WaitUntil(() => after.Replies.Count == 1, "a later echo", 5000);
            // A reply carrying the reset request's id is no longer routed to it.
            Deliver(new { RequestId = request["RequestId"] });
            Assert.Equal(2, pending.Replies.Count);
        }

        [Fact]
        public void AResetEndsTheTasksOfPendingRequestsAndKeepsARequestStartedByATimeout()
        {
            var again = new Probe();
            var api = _f.Phone.Run(() => new MagellanAPI());
            Task[] tasks = null;
            _f.Phone.Run(() => {
                // The async helpers return tasks that a reset must end as cancelled.
                tasks = new Task[] { api.GetSessionAuthTokenAsync(), api.GetInviteCodeAsync(), api.ClaimInvitationAsync("NOCODE") };
                // Only success and timeout callbacks are given. The timeout callback issues a new
                // echo request with the same success callback.
                api.CallAPI("echo", Request(), again.Success, null, () => api.CallAPI("echo", Request(), again.Success));
                // The reset happens inside the same Run, before any reply can be routed. Every
                // task is pending and the timeout callback fires during the reset.
                api.Reset(); // as a lost connection does, before any reply is routed
            });
            // Wait wraps the cancellation in an AggregateException, so the inner exception is
            // checked.
            Assert.All(tasks, t => Assert.IsType<TaskCanceledException>(Assert.Throws<AggregateException>(() => t.Wait(2000)).InnerException));
            // The request started from the timeout callback survives the reset that triggered it,
            // and its reply arrives.
            _f.WaitUntil(() => again.Replies.Count == 1, "the echo asked for again", 5000);
        }

        #endregion

        #region PhoneNumberUtilExtension

        [Fact]
        public void NumbersAreTrimmedOfPrefixesAndGivenAPlusOnce()
        {
            var util = PhoneNumberUtil.GetInstance();
            // A leading "+" and the "00" prefix are removed. A null number, or a null util through
            // the extension call, gives an empty string rather than an exception.
            Assert.Equal("44123", util.TrimPhoneNumber("+0044123"));
            Assert.Equal(string.Empty, util.TrimPhoneNumber(null));
            Assert.Equal(string.Empty, ((PhoneNumberUtil)null).TrimPhoneNumber("+44123"));
            // The country code is removed only when the number starts with it. "445551234" does
            // not start with "1", so it is returned unchanged.
            Assert.Equal("5551234", util.TrimCountryCodeFromPhoneNumber("15551234", "1"));
            Assert.Equal("445551234", util.TrimCountryCodeFromPhoneNumber("445551234", "1"));
            Assert.Null(util.TrimCountryCodeFromPhoneNumber(null, "1"));
            // A "+" is added only if missing. A null code gives just "+".
            Assert.Equal("+1", util.FormatCountryCode("1"));
            Assert.Equal("+1", util.FormatCountryCode("+1"));
            Assert.Equal("+", util.FormatCountryCode(null));
            Assert.Equal("+442079460018", util.FormatForDisplayNoSpace("44", "2079460018"));
        }

        [Fact]
        public void NumbersParseWithOrWithoutARegionAndFormatForDisplayAndDialing()
        {
            var util = PhoneNumberUtil.GetInstance();
            // Without a region, the digits are read as starting with a country code. An
            // unparseable string gives null rather than throwing.
            Assert.Equal(44, util.ParsePhoneNumber("442079460018").CountryCode);
            Assert.Equal(2015550123UL, util.ParsePhoneNumber("2015550123", "US").NationalNumber);
            Assert.Null(util.ParsePhoneNumber("no number"));

            // Without a country code the device's country (US here) is taken.
            var parsed = util.ParseAndPolyFormat("(201) 555-0123", out var display, out var dial);
            Assert.Equal("+1 (201) 555-0123", display);
            Assert.Equal("12015550123", dial);
            Assert.True(util.ValidatePhoneNumber(parsed));
            // Parsing can succeed on a number too short to be valid, and validation rejects it. A
            // null number counts as invalid.
            Assert.False(util.ValidatePhoneNumber(util.ParsePhoneNumber("+1 123")));
            Assert.False(util.ValidatePhoneNumber(null));
        }

        [Fact]
        public async Task ALocationNamesTheCountryOnlyForAnotherCountrysNumber()
        {
            var util = PhoneNumberUtil.GetInstance();
            // A number from the device's country (US) gives only its area. A foreign number adds
            // the country name, and a number with no known place gives the fallback text.
            Assert.Equal("New Jersey", await util.LocatePhoneNumber(util.Parse("+12015550123", null)));
            Assert.Equal("London, United Kingdom", await util.LocatePhoneNumber(util.Parse("+442079460018", null)));
            Assert.Equal("Location Unknown", await util.LocatePhoneNumber(util.Parse("+1 123", null)));
        }

        #endregion

        #region StringExtension, TimeSpanExtension, BundleExtension

        /// <summary>
        /// The cut happens at the last space before the length when there is one, otherwise exactly
        /// at the length. A string already within the length gets no ellipsis.
        /// </summary>
        [Theory]
        [InlineData("hello world foo", 8, "hello...")]   // at the last space before the length
        [InlineData("abcdefghij", 4, "abcd...")]         // no space: hard at the length
        [InlineData("short", 10, "short")]
        public void CutStringCutsAtAWordAndAddsAnEllipsis(string source, int length, string expected)
        {
            Assert.Equal(expected, source.CutString(length));
        }

        /// <summary>
        /// A start past the end gives an empty string, and a length running past the end is
        /// shortened to reach it, instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(1, 2, "bc")]
        [InlineData(4, 5, "ef")]   // the length is clamped to the end
        [InlineData(7, 1, "")]     // a start past the end
        public void SafeSubstringStaysInsideTheString(int start, int length, string expected)
        {
            Assert.Equal(expected, "abcdef".SafeSubstring(start, length));
        }

        [Fact]
        public void HashesAreLowercaseHexAndTranslationsFallBackToTheLiteral()
        {
            // Digests are written as lowercase hexadecimal. ToHexString formats the bytes it is
            // given and ignores the string it is called on.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", "abc".SHA1Hash());
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", "abc".SHA256Hash());
            Assert.Equal("0aff", "ignored".ToHexString(new byte[] { 0x0A, 0xFF }));
            // T looks up a string resource by name and uses it in place of the literal. When the
            // name is unknown or not given, the literal itself is returned.
            Assert.Equal("No Minutes Left", "No Minutes Left!".T("NoMinutesLeft"));
            Assert.Equal("Literal", "Literal".T("NoSuchStringName"));
            Assert.Equal("Literal", "Literal".T());
        }

        /// <summary>
        /// Minutes and seconds are always shown. Hours appear from one hour upward, and days come
        /// before a dot.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 5, 7, "5:07")]
        [InlineData(0, 1, 5, 7, "1:05:07")]
        [InlineData(2, 1, 5, 7, "2.01:05:07")]
        public void ADurationShowsOnlyTheUnitsItNeeds(int days, int hours, int minutes, int seconds, string expected)
        {
            Assert.Equal(expected, new TimeSpan(days, hours, minutes, seconds).ToCompactString());
        }

        [Fact]
        public void ABundlesPayloadIsMergedIntoItsTopLevel()
        {
            // A null bundle gives an empty dictionary.
            Assert.Empty(((Bundle)null).ToDictionary());

            var extras = new Bundle();
            extras.PutString("from", "push");
            extras.PutInt("count", 5);
            // The JSON in "payload" is merged into the top level, and the "payload" key itself
            // does not appear in the result.
            extras.PutString("payload", "{\"call\":\"waiting\",\"from\":\"payload\",\"after\":\"x\"}");
            var merged = extras.ToDictionary();
            // The payload's "from" repeats a key: it and the payload's later keys are dropped.
            Assert.Equal(new[] { "from", "count", "call" }, merged.Keys);
            // Values keep the bundle's own entries, so "from" stays "push" rather than the
            // payload's value.
            Assert.Equal("push", merged["from"].ToString());
            Assert.Equal("5", merged["count"].ToString());
            Assert.Equal("waiting", merged["call"]);

            var malformed = new Bundle();
            malformed.PutString("payload", "not json");
            malformed.PutString("kept", "yes");
            // A payload that is not JSON is skipped, and the bundle's other keys are still
            // returned.
            Assert.Equal(new[] { "kept" }, malformed.ToDictionary().Keys);
        }

        #endregion

        #region CursorHelper

        /// <summary>
        /// Deletes contacts by _id through the content resolver on the phone's thread. Tests call
        /// it from finally blocks.
        /// </summary>
        void DeleteContacts(params long[] ids) => _f.Phone.Run(() => {
            foreach (var id in ids)
                _f.Phone.ContentResolver.Delete(global::Android.Provider.ContactsContract.Contacts.ContentUri, "_id=?", new[] { id.ToString() });
        });

        [Fact]
        public void EachSearchFilterSelectsItsContacts()
        {
            var contacts = _f.Phone.Contacts;
            // The fourth contact has an empty name, which the All filter leaves out.
            var ids = _f.Phone.Run(() => new[] {
                contacts.AddContact("Rules Both", new[] { "2015550171" }, new[] { "both@rules.test" }),
                contacts.AddContact("Rules Mail", new string[0], new[] { "mail@rules.test" }),
                contacts.AddContact("Rules Plain", new string[0], new string[0]),
                contacts.AddContact("", new string[0], new string[0]),
            });
            try
            {
                var expected = new Dictionary<ContactListFilters.SearchFilter, int[]> {
                    { ContactListFilters.SearchFilter.All, new[] { 0, 1, 2 } },
                    { ContactListFilters.SearchFilter.WithEmail, new[] { 0, 1 } },
                    { ContactListFilters.SearchFilter.WithPhone, new[] { 0 } },
                    { ContactListFilters.SearchFilter.AllFavorites, new[] { 0, 1, 2, 3 } },
                };
                // The id list restricts every query to this test's contacts, so others stored on
                // the device do not matter.
                var mine = "_id IN (" + string.Join(",", ids) + ")";
                foreach (var pair in expected)
                {
                    var selection = CursorHelper.FilterSelectWithContactFilter(new ContactListFilters { SearchFilters = pair.Key });
                    var found = _f.Phone.Run(() => {
                        var cursor = _f.Phone.ContentResolver.Query(global::Android.Provider.ContactsContract.Contacts.ContentUri,
                            new[] { "_id" }, selection == null ? mine : selection + " AND " + mine, null, "_id");
                        var list = new List<long>();
                        while (cursor.MoveToNext()) list.Add(cursor.GetLong(0));
                        cursor.Close();
                        return list;
                    });
                    // Rows are sorted by _id and compared with the insertion order, which relies
                    // on the provider giving later contacts higher ids.
                    Assert.True(pair.Value.Select(i => ids[i]).SequenceEqual(found), pair.Key + ": " + string.Join(",", found));
                }
            }
            finally { DeleteContacts(ids); }
        }

        /// <summary>
        /// Rows come back in reverse order of the source. Contact 990104 is not in the address
        /// book, and like the one whose IsSavvyUser is null, it counts as not a Savvy user.
        /// </summary>
        [Theory]
        [InlineData(ContactListFilters.ContactFilters.ALL, "990104,990103,990102,990101")]
        [InlineData(ContactListFilters.ContactFilters.NoSavvyUsers, "990104,990103,990102")]
        [InlineData(ContactListFilters.ContactFilters.OnlySavvyUsers, "990101")]
        public void SavvyUserFilteringKeepsOrDropsTheAppsUsersFromTheReversedRows(ContactListFilters.ContactFilters filter, string expectedIds)
        {
            var source = new MatrixCursor(new[] { "_id", "display_name" });
            foreach (var id in new[] { "990101", "990102", "990103", "990104" }) source.AddRow(new Java.Lang.Object[] { id, "n" + id });
            var known = new[] {
                new C3Contact { Id = 990101, IsSavvyUser = true },
                new C3Contact { Id = 990102, IsSavvyUser = false },
                new C3Contact { Id = 990103, IsSavvyUser = null },
            };
            // The list starts with a stray row to show the method replaces it rather than adding
            // to it.
            var rows = new List<string[]> { new[] { "left", "over" } };
            var result = _f.Phone.Run(() => {
                // The known contacts are added to the shared address book list on the phone's
                // thread and removed in finally, whatever the result.
                var all = StateHub.Instance.AddressBook.AllContacts;
                all.AddRange(known);
                try { return CursorHelper.CreateCursorWithFilter(source, new ContactListFilters { ContactFilter = filter }, ref rows); }
                finally { foreach (var c in known) all.Remove(c); }
            });
            Assert.Equal(expectedIds, string.Join(",", rows.Select(r => r[0])));
            // The returned cursor keeps the source's columns.
            Assert.Equal(new[] { "_id", "display_name" }, result.GetColumnNames());
            var resultIds = new List<string>();
            while (result.MoveToNext()) resultIds.Add(result.GetString(0));
            Assert.Equal(expectedIds, string.Join(",", resultIds));
        }

        [Fact]
        public void RowsReorderByTheTextOfAColumn()
        {
            var rows = new List<string[]> { new[] { "1", "9" }, new[] { "2", "10" }, new[] { "3", "x" } };
            // A null list gives null, and so does a sort column past a row's last field: column 2
            // on a one-field row.
            Assert.Null(CursorHelper.ReOrderCursorDatas(null, 1, 1));
            Assert.Null(CursorHelper.ReOrderCursorDatas(new List<string[]> { new[] { "1" } }, 2, 2));

            var source = new MatrixCursor(new[] { "_id", "display_name" });
            foreach (var row in rows) source.AddRow(new Java.Lang.Object[] { row[0], row[1] });
            List<string[]> data = null;
            // Sorting on column 1 compares text, not numbers, so "10" comes before "9" and both
            // come before "x". That gives ids 2, 1, 3.
            var sorted = CursorHelper.CreateCursorWithFilter(source, new ContactListFilters(), ref data, 1);
            Assert.Equal(new[] { "2", "1", "3" }, data.Select(r => r[0]));
            Assert.Equal(3, sorted.Count);
            // A null source cursor gives a null result.
            Assert.Null(CursorHelper.CreateCursorWithFilter(null, new ContactListFilters(), ref data));
        }

        #endregion
    }
}
