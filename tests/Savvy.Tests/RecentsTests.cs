/*
 * Seeds call records straight into the app's database and checks how the Recents tab groups and
 * shows them, its edit mode that deletes checked groups, and the call detail screen. Each test
 * inserts records through Add, which notes their numbers or ids so Dispose can remove them after
 * the test. Rows reads the shown ListView on the phone's thread into pairs of the group's head
 * record id and its joined texts; ShowRecents switches tabs to reload the list and waits until a
 * wanted row appears, and OpenDetail taps that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using GenesisAndroid;
using GenesisShared;
using Savvy.Android;
using Xunit;
using Outcome = GenesisShared.C3CallRecord.CallOutcome;
using Resource = Savvy.Android.Resource;

namespace Savvy.Tests
{
    /// <summary>Step 4: the Recents tab, its edit mode and the call detail screen.</summary>
    [Collection("Phone")]
    public class RecentsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these lists hold only the records of the
        /// running test.
        /// </summary>
        readonly PhoneFixture _f;
        readonly List<string> _numbers = new List<string>();
        /// <summary>
        /// Records without a number are kept by id, because the delete by PhoneNumber = ? with a
        /// null value matches no row in SQL.
        /// </summary>
        readonly List<int> _ids = new List<int>();

        /// <summary>
        /// Each test starts from the main screen.
        /// </summary>
        public RecentsTests(PhoneFixture f) { _f = f; _f.Home(); }

        /// <summary>Removes the records this test made (and the calls it placed to its numbers).</summary>
        public void Dispose()
        {
            // Goes home first so no open screen keeps showing records while they are deleted.
            _f.Home();
            var db = StateHub.Instance.Database;
            // Deleting by number also removes records made when the test placed calls to its
            // numbers; a number added twice is deleted twice, which does no harm.
            foreach (var number in _numbers) db.ExecuteAsync("delete from C3CallRecord where PhoneNumber = ?", number).Wait();
            foreach (var id in _ids) db.DeleteAsync<C3CallRecord>(id).Wait();
        }

        /// <summary>
        /// Inserts synchronously and returns the id the insert assigned, so tests can find their
        /// row among others left in the list.
        /// </summary>
        int Add(string number, long? contactId, Outcome outcome, DateTime time, int duration = 0, string a2aName = null)
        {
            var record = new C3CallRecord { PhoneNumber = number, ContactId = contactId, Outcome = outcome, Time = time, Duration = duration, A2AName = a2aName };
            StateHub.Instance.Database.InsertAsync(record).Wait();
            if (number == null) _ids.Add(record.Id); else _numbers.Add(number);
            return record.Id;
        }

        /// <summary>
        /// Adds the contact on the phone's thread and returns its id for use as a record's
        /// ContactId.
        /// </summary>
        long Contact(string name, string number) => _f.Phone.Run(() => _f.Phone.Contacts.AddContact(name, new[] { number }, new string[0]));

        List<C3CallRecord> Stored(string number) => StateHub.Instance.Database.Table<C3CallRecord>().Where(r => r.PhoneNumber == number).ToListAsync().Result;

        /// <summary>The rows of the shown list: each group's head record and its texts ("*" for the star).</summary>
        List<(int id, string text)> Rows() => _f.Phone.Run(() => {
            // Reads only the views laid out now, so a row is seen the way the screen shows it.
            var list = (ListView)_f.Phone.FindView("listView");
            var adapter = (RecentListAdapter)list.Adapter;
            // Returns nothing while the adapter is missing or its count differs from the laid-out
            // children, so ShowRecents keeps waiting.
            if (adapter == null || adapter.Count != list.ChildCount) return new List<(int, string)>();
            return Enumerable.Range(0, list.ChildCount).Select(i => {
                var row = list.GetChildAt(i);
                // Only visible texts are joined, so a row without a second name shows fewer parts.
                var texts = new[] { Resource.Id.contact_name_txt, Resource.Id.recent_title_txt, Resource.Id.time_txt }
                    .Select(id => row.FindViewById<TextView>(id)).Where(v => v.Visibility == ViewStates.Visible).Select(v => v.Text);
                var star = row.FindViewById(Resource.Id.startIco).Visibility == ViewStates.Visible ? " *" : "";
                // The adapter item at a position is the group's head record, the newest call in
                // it.
                return (adapter[i].Id, string.Join(" | ", texts) + star);
            }).ToList();
        });

        /// <summary>The Recents tab shown afresh, once a row matches.</summary>
        List<(int id, string text)> ShowRecents(Func<(int id, string text), bool> match)
        {
            // Switching to another tab and back makes the Recents list load afresh.
            _f.Do("tab 2");
            _f.Do("tab 0");
            List<(int id, string text)> rows = null;
            // The assignment inside the lambda keeps the rows from the last poll that matched.
            _f.WaitUntil(() => (rows = Rows()).Any(match), "the row in the recents list");
            return rows;
        }

        /// <summary>
        /// Taps the position of the first row that matches, found in a freshly loaded list.
        /// </summary>
        void OpenDetail(Func<(int id, string text), bool> match) => _f.Do("row listView " + ShowRecents(match).FindIndex(r => match(r)));

        [Fact]
        public void TheListGroupsCallsOfADayAndCallerNewestFirstWithTheirTexts()
        {
            var now = DateTime.Now;
            var rita = Contact("Rita Recents", "+12025550142");
            // Walking newest to oldest, the dialed call at -1s and the connected call at -2s share
            // a number and direction and merge into "2 Outgoing Calls"; the missed calls at -3s
            // and -4s come between, so the call at -5s is a row of its own, and the call from a
            // day earlier is separate too.
            var yesterday = Add("12025550181", null, Outcome.OUT_CONNECTED, now.AddDays(-1), 90);
            var earlier = Add("12025550181", null, Outcome.OUT_CONNECTED, now.AddSeconds(-5), 30);
            Add("12025550142", rita, Outcome.IN_MISSED, now.AddSeconds(-4));
            var missed = Add("12025550142", rita, Outcome.IN_MISSED, now.AddSeconds(-3));
            Add("12025550181", null, Outcome.OUT_CONNECTED, now.AddSeconds(-2), 30);
            var outgoing = Add("12025550181", null, Outcome.OUT_DIALED, now.AddSeconds(-1));
            // A call with an app-to-app name shows that name and the star.
            var a2a = Add("12025550182", null, Outcome.IN_CONNECTED, now, 10, "Zed Savvy");

            var rows = ShowRecents(r => r.id == yesterday);
            // Today's rows show the short time and older ones the three-letter weekday.
            string Time(int seconds) => now.AddSeconds(seconds).ToShortTimeString();
            // Only this test's rows are compared, since other records may share the list; the
            // order is newest first.
            Assert.Equal(new[] {
                (a2a, "Zed Savvy | Incoming Call | " + Time(0) + " *"),
                (outgoing, "+1 (202) 555-0181 | 2 Outgoing Calls | " + Time(-1)),
                (missed, "Rita Recents | 2 Missed Calls | " + Time(-3)),
                (earlier, "+1 (202) 555-0181 | Outgoing Call | " + Time(-5)),
                (yesterday, "+1 (202) 555-0181 | Outgoing Call | " + now.AddDays(-1).DayOfWeek.ToString().Substring(0, 3)) },
                rows.Where(r => new[] { a2a, outgoing, missed, earlier, yesterday }.Contains(r.id)));
        }

        [Fact]
        public void EditModeDeletesTheCheckedGroupsWithTheirMergedCallsAndCancelKeepsAll()
        {
            var now = DateTime.Now;
            // One row to keep, a two-call missed group and a single dialed call.
            var kept = Add("12025550191", null, Outcome.OUT_CONNECTED, now.AddSeconds(-3), 10);
            Add("12025550192", null, Outcome.IN_MISSED, now.AddSeconds(-2));
            var group = Add("12025550192", null, Outcome.IN_MISSED, now.AddSeconds(-1));
            var single = Add("12025550193", null, Outcome.OUT_DIALED, now);
            var rows = ShowRecents(r => r.id == kept);
            // Checks rows by their position in the list read before edit mode starts.
            void CheckRows() { foreach (var id in new[] { group, single }) _f.Do("check " + rows.FindIndex(r => r.id == id)); }

            _f.Do("menu Edit");
            CheckRows();
            // The action bar counts checked groups, not calls.
            Assert.Contains("action mode: 2 Selected | menu: Delete", _f.Phone.Screen());
            // Back leaves edit mode and deletes nothing; all four records are still stored.
            _f.Do("back");
            Assert.DoesNotContain("action mode", _f.Phone.Screen());
            Assert.Equal(4, _numbers.Distinct().Sum(n => Stored(n).Count));

            _f.Do("menu Edit");
            Assert.Contains("action mode: 0 Selected", _f.Phone.Screen());
            CheckRows();
            // Deleting a group removes every call merged into it, so both missed records of that
            // number go.
            _f.Do("menu Delete");
            Assert.DoesNotContain("action mode", _f.Phone.Screen());
            _f.WaitUntil(() => Stored("12025550192").Count + Stored("12025550193").Count == 0, "the checked groups to be deleted");
            Assert.Single(Stored("12025550191"));
            // The list reloads on its own once the deletes are done.
            _f.WaitUntil(() => { var ids = Rows().Select(r => r.id).ToList(); return ids.Contains(kept) && !ids.Contains(group) && !ids.Contains(single); }, "the list without them");
        }

        [Fact]
        public void ANumbersDetailShowsItsCallsPlaceAndRateCallsTheNumberAndSavesItAsAContact()
        {
            const string number = "12015550177";
            var now = DateTime.Now;
            // A cancelled call under the connected head, so the detail lists both events.
            Add(number, null, Outcome.OUT_CANCELLED, now.AddSeconds(-1));
            var head = Add(number, null, Outcome.OUT_CONNECTED, now, 125);
            OpenDetail(r => r.id == head);
            // Rate and region show at different times, so each is awaited before the dump is read.
            _f.WaitForScreen("$0.02/min");
            var screen = _f.WaitForScreen("New Jersey");
            Assert.Contains("TextView #displayName \"+1 (201) 555-0177\"", screen);
            Assert.Contains("#event_type \"Outgoing Call\"", screen);
            // 125 seconds is shown as "3 minutes".
            Assert.Contains("#duration \"3 minutes\"", screen);
            Assert.Contains("#event_type \"Cancelled\"", screen);

            // Tapping the number places a call to it.
            _f.Do("tap phone_number");
            _f.WaitUntil(() => _f.Phone.TopActivity is InCallActivity, "the call screen");
            Assert.Contains("+1 (201) 555-0177", _f.Phone.Screen());
            _f.Do("tap HangupButton");
            _f.Home();

            // Placing the call added a newer record for the number, so the row is found by its
            // formatted text, not by the old head id.
            OpenDetail(r => r.text.StartsWith("+1 (201) 555-0177"));
            _f.Do("tap add_contact_button");
            _f.WaitForScreen("Contacts: new contact");
            _f.Do("type name Dee Recents");
            _f.Do("tap Save");
            screen = _f.WaitForScreen("#contactDetail_name \"Dee Recents\"");
            // After saving, the same detail screen shows the contact's menu items instead of the
            // number's.
            Assert.Contains("menu: favorite \"Favorite\" | edit \"Edit\"", screen);
            Assert.IsType<RecentDetailActivity>(_f.Phone.TopActivity);
            var linked = Stored(number).Select(r => r.ContactId).Distinct().ToList();
            // Every record of the number now points to one contact, the one just named.
            Assert.Equal("Dee Recents", _f.Phone.Run(() => C3Contact.WithContactId(linked.Single().Value).GetName()));
        }

        [Fact]
        public void AContactsDetailTogglesItsFavouriteAndReloadsAfterAnEdit()
        {
            var cara = Contact("Cara Recents", "+12025550144");
            var head = Add("12025550144", cara, Outcome.IN_CONNECTED, DateTime.Now, 30);
            OpenDetail(r => r.id == head);
            _f.WaitForScreen("#contactDetail_name \"Cara Recents\"");
            // Each tap of the favourite item flips the stored flag.
            _f.Do("menu favorite");
            Assert.True(_f.Phone.Run(() => C3Contact.WithContactId(cara).IsFavorite));
            _f.Do("menu favorite");
            Assert.False(_f.Phone.Run(() => C3Contact.WithContactId(cara).IsFavorite));

            _f.Do("menu edit");
            _f.WaitForScreen("Contacts: edit contact");
            _f.Do("type name Cara Renamed");
            // After the edit is saved, the detail reloads and shows the new name without leaving
            // the screen.
            _f.Do("tap Save");
            _f.WaitForScreen("#contactDetail_name \"Cara Renamed\"");
            Assert.IsType<RecentDetailActivity>(_f.Phone.TopActivity);

            // An edit given up in the editor leaves the contact to the menu.
            _f.Do("menu edit");
            _f.WaitForScreen("Contacts: edit contact");
            // Going back out of the editor without saving must leave the contact so the favourite
            // item still works.
            _f.Do("back");
            _f.Do("menu favorite");
            Assert.True(_f.Phone.Run(() => C3Contact.WithContactId(cara).IsFavorite));
        }

        [Fact]
        public void ACallWithoutANumberShowsNoNumberAndOffersNoCall()
        {
            // A record with no number is tracked by id for cleanup.
            var id = Add(null, null, Outcome.OUT_DIALED, DateTime.Now);
            // Matching the text as well as the id ensures the row shows as "Unknown".
            OpenDetail(r => r.id == id && r.text.StartsWith("Unknown | Outgoing Call"));
            var screen = _f.WaitForScreen("\"No number\"");
            Assert.Contains("#displayName \"Unknown\"", screen);
            Assert.DoesNotContain("add_contact_button", screen);
            Assert.DoesNotContain("phone_number_type", screen);
            // The "No number" text offers no call, so the detail stays on top.
            _f.Do("tap No number");
            Assert.IsType<RecentDetailActivity>(_f.Phone.TopActivity);
        }
    }
}
