/*
 * Runs the contacts screens on the shared test phone by sending text commands through the fixture
 * ("tap", "type", "menu", "contact add") and reading the screen back as a text dump. The private
 * helpers build each step from those calls: open the All list afresh, open one contact's detail,
 * register an app user on the fake server and wait for the address book to match them, and test
 * the dump for the app-user mark or the favourites section. Every test in the "Phone" collection
 * uses one phone, so each test adds contacts under its own surname and ends on a known screen or
 * filter.
 */
using System;
using System.Text.RegularExpressions;
using GenesisShared;
using Savvy.Android;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>Step 5: the contacts list, Savvy users, search, detail, favourites, new and edited contacts.</summary>
    [Collection("Phone")]
    public class ContactsTests
    {
        /// <summary>
        /// Shared with every class in the "Phone" collection, so contacts, favourites and open
        /// screens carry over from earlier tests.
        /// </summary>
        readonly PhoneFixture _f;
        public ContactsTests(PhoneFixture f) { _f = f; }

        /// <summary>The contacts tab's All list, loaded afresh.</summary>
        string AllContacts(string waitFor)
        {
            // Going home first makes the tab and button taps start from the main screen, whatever
            // the last test left open.
            _f.Home();
            _f.Do("tab 1");
            _f.Do("tap contactsButton");
            // Returns the dump only once waitFor shows, so callers pass a contact name they expect
            // to see before they read or tap.
            return _f.WaitForScreen(waitFor);
        }

        /// <summary>
        /// Waits on the top activity's type, not on text, because the contact name is also on the
        /// list behind the detail.
        /// </summary>
        void OpenDetail(string name)
        {
            AllContacts(name);
            _f.Do("tap " + name);
            _f.WaitUntil(() => _f.Phone.TopActivity is ContactDetailActivity, "the detail of " + name);
        }

        /// <summary>
        /// Reads the matched app users on the phone's thread through Run, and compares by GetName,
        /// so the display name must match exactly.
        /// </summary>
        bool IsAppUser(string name) => _f.Phone.Run(() => StateHub.Instance.AddressBook.SavvyUsers.Exists(c => c.GetName() == name));

        /// <summary>A contact with a number (as written) that another app user verified, once matched.</summary>
        void AddAppUserContact(string name, string number, string written = null)
        {
            // The server learns the user before the contact exists, so the matching run started by
            // the new contact can find them; written lets the contact keep the number in another
            // format than the one the server holds.
            _f.Server.AddUser(name, number);
            _f.Do("contact add \"" + name + "\" " + (written ?? number));
            _f.WaitUntil(() => IsAppUser(name), name + " to be matched as an app user");
        }

        /// <summary>
        /// The name in quotes followed only by whitespace and then the indicator view means the
        /// mark belongs to that row and not to a later one.
        /// </summary>
        static bool Marked(string screen, string name) => Regex.IsMatch(screen, "\"" + name + "\"\\s+ImageView #savvyIndicator");

        /// <summary>Whether the name shows in the favourites, above the list of all contacts.</summary>
        static bool InFavorites(string screen, string name) => screen.Contains(name) && screen.IndexOf(name) < screen.IndexOf("#txtSection \"All Contacts\"");

        // The list shows at once and is rebuilt when the address book has reloaded the change.
        void WaitUntilShown(Func<string, bool> condition, string what) => _f.WaitUntil(() => condition(_f.Phone.Screen()), what);

        /// <summary>
        /// Waiting for the hang-up button first keeps the tap from firing before the call screen
        /// has laid out.
        /// </summary>
        void HangUpAndGoHome()
        {
            _f.WaitForScreen("#hangup_button");
            _f.Do("tap hangup_button");
            _f.Home();
        }

        /// <summary>
        /// The "contact add" command takes a quoted name, comma-separated numbers, comma-separated
        /// e-mails and a quoted address.
        /// </summary>
        [Fact]
        public void AllListsTheAddedContactsByNameAndSavvyOnlyTheAppUserWithTheInviteBanner()
        {
            _f.Do("contact add \"Mira Quill\" +15553020002,+15553020003 mira@example.com,mira@work.example.com \"2 Elm St\"");
            _f.Do("contact add \"Lena Quill\" +442071230004");
            _f.Do("contact add \"Opal Quill\" +15553020001");
            AllContacts("Opal Quill");
            // Opal starts to use the app; the address book is matched again while the list shows, and the list marks her.
            _f.Server.AddUser("Opal Quill", "+15553020001");
            // Starts the address book's match again by hand; the wait after it reads the live
            // screen each time.
            _f.Phone.Run(() => StateHub.Instance.AddressBook.FindSavvyUsersAsync());
            _f.WaitUntil(() => Marked(_f.Phone.Screen(), "Opal Quill"), "the mark on the list shown");
            var all = AllContacts("Opal Quill");
            // With one shared surname the given names set the order, L before M before O, and the
            // Favorites header comes above them all.
            Assert.True(all.IndexOf("Favorites") < all.IndexOf("Lena Quill") && all.IndexOf("Lena Quill") < all.IndexOf("Mira Quill") && all.IndexOf("Mira Quill") < all.IndexOf("Opal Quill"), all);
            Assert.True(Marked(all, "Opal Quill") && !Marked(all, "Mira Quill"), all);
            // The Savvy filter lists only matched app users and adds the invite button for the
            // rest.
            _f.Do("tap savvyButton");
            var savvy = _f.WaitForScreen("Opal Quill");
            Assert.DoesNotContain("Mira Quill", savvy);
            Assert.Contains("#btnNonSavvyUserInvite", savvy);
            // Switches back to All so the next test finds the tab in its usual filter.
            _f.Do("tap contactsButton");
        }

        [Fact]
        public void SearchShowsTheMatchesOrTheEmptyViewAndClearingShowsAllAgain()
        {
            _f.Do("contact add \"Yara Quest\" +15553020011");
            _f.Do("contact add \"Yusuf Quest\" +15553020012");
            AllContacts("Yusuf Quest");
            _f.Do("menu contact_menu_search");
            // A lowercase query with a space still has to find the capitalised full name and leave
            // out the other contact with the same surname.
            _f.Do("type \"Search contacts\" yara qu");
            var found = _f.WaitForScreen("#ListViewForSearch");
            Assert.Contains("Yara Quest", found);
            Assert.DoesNotContain("Yusuf Quest", found);
            // A query that matches nothing shows the list's empty view with its "No contacts"
            // text.
            _f.Do("type \"Search contacts\" qzxvq");
            Assert.Contains("\"No contacts\"", _f.WaitForScreen("#android:empty"));
            // Typing an empty query clears the search, so both contacts come back.
            _f.Do("type \"Search contacts\" ");
            Assert.Contains("Yara Quest", _f.WaitForScreen("Yusuf Quest"));
            // Closes the search so the next test sees the plain list and the tab buttons.
            _f.Do("menu contact_menu_search");
        }

        [Fact]
        public void DetailShowsPhonesEmailsAndAddressesAndCallFreeCallAndInviteOpenTheirScreens()
        {
            _f.Do("contact add \"Ivo Quay\" +15553020022,+15553020023 ivo@example.com \"3 Oak Rd\"");
            AddAppUserContact("Nia Quay", "+15553020021");

            OpenDetail("Ivo Quay");
            // Waits for the per-minute rate text before the dump is read, so the detail has
            // loaded.
            var detail = _f.WaitForScreen("/min");
            Assert.Contains("#contactDetail_name \"Ivo Quay\"", detail);
            // Two phone rows, one for each number; the first is labelled Home.
            Assert.Contains("#contact_detail_phone_list_view rows=2", detail);
            Assert.Contains("#contact_detail_class_text \"Home\"", detail);
            Assert.Contains("#emailAddressLabel \"ivo@example.com\"", detail);
            Assert.Contains("#formattedAddressLabel \"3 Oak Rd\"", detail);
            // No free-call row, because this contact was never registered as an app user.
            Assert.DoesNotContain("#savvyFreeCallCell", detail);
            // The detail holds the id as an int extra; the invite screen must get the same value
            // as a long "contactID" extra.
            var id = ((ContactDetailActivity)_f.Phone.TopActivity).Intent.GetIntExtra("ContactId", -1);
            _f.Do("tap Invite to Savvy");
            _f.WaitUntil(() => _f.Phone.TopActivity is InviteActivity, "the invite screen");
            Assert.Equal(id, _f.Phone.TopActivity.Intent.GetLongExtra("contactID", -1));
            _f.Do("back");
            // Row 1 is the second number, and tapping a phone row places an ordinary call.
            _f.Do("row contact_detail_phone_list_view 1");
            _f.WaitUntil(() => _f.Phone.TopActivity is InCallActivity, "the call screen");
            HangUpAndGoHome();

            // The contact that is an app user has the "Call for free via Savvy" row, which opens
            // the call screen too.
            OpenDetail("Nia Quay");
            _f.Do("tap Call for free via Savvy");
            _f.WaitUntil(() => _f.Phone.TopActivity is InCallActivity, "the free call screen");
            HangUpAndGoHome();
        }

        [Fact]
        public void FavouritesAreMarkedAndUnmarkedInTheDetailAndChosenInThePicker()
        {
            _f.Do("contact add \"Uma Quince\" +15553020031");
            _f.Do("contact add \"Ugo Quince\" +15553020032");
            OpenDetail("Uma Quince");
            // The favourite menu item toggles the state; the list is rebuilt only after the
            // address book reloads, so the check waits.
            _f.Do("menu favorite");
            AllContacts("Uma Quince");
            WaitUntilShown(screen => InFavorites(screen, "Uma Quince"), "Uma among the favourites");

            _f.Do("tap Add favorites");
            _f.WaitForScreen("SelectContactsActivity");
            // The expected result below has only the second contact among the favourites, so
            // checking the one already marked takes her out, and Done keeps just the ticked set.
            _f.Do("check Ugo Quince");
            _f.Do("check Uma Quince");
            _f.Do("menu contact_menu_finish");
            _f.WaitForScreen("SavvyMainActivity");
            WaitUntilShown(list => InFavorites(list, "Ugo Quince") && !InFavorites(list, "Uma Quince"), "Ugo alone among the favourites");

            // Tapping the name in the list opens that contact's detail directly.
            _f.Do("tap Ugo Quince");
            _f.WaitUntil(() => _f.Phone.TopActivity is ContactDetailActivity, "the detail of Ugo");
            // The same menu item, tapped on a favourite, removes it.
            _f.Do("menu favorite");
            AllContacts("Ugo Quince");
            WaitUntilShown(screen => !InFavorites(screen, "Ugo Quince"), "Ugo out of the favourites");
        }

        [Fact]
        public void ANewContactFromTheMenuAndAnEditFromTheDetailShowInTheListAndTheRecentCalls()
        {
            // Makes an outgoing call record to the number before any contact has it, blocking on
            // Result until it is stored.
            var record = C3CallRecord.NewOutgoingCallAsync("15553020041", null, null).Result;
            _f.Home();
            // The new-contact menu item sits on tab 0, not on the contacts tab.
            _f.Do("tab 0");
            _f.Do("menu menu_new_contact");
            _f.Do("type name Rex Quartz");
            _f.Do("type phone +15553020041");
            _f.Do("tap Save");
            // Saving the contact has to link the earlier call record by setting its ContactId; the
            // wait reads the database each time.
            _f.WaitUntil(() => StateHub.Instance.Database.GetAsync<C3CallRecord>(record.Id).Result.ContactId != null, "the recent call to be linked to the new contact");

            AllContacts("Rex Quartz");
            _f.Do("menu contact_menu_search");
            _f.Do("type \"Search contacts\" rex quartz");
            _f.WaitForScreen("#ListViewForSearch");
            _f.Do("tap Rex Quartz");
            _f.WaitUntil(() => _f.Phone.TopActivity is ContactDetailActivity, "the detail of Rex");
            // The handler records the id the detail screen reports after an edit.
            int changed = -1;
            Action<int> onChanged = id => changed = id;
            // The event is static, so the finally block removes the handler even if an assert
            // fails; otherwise it would stay attached for later tests.
            ContactDetailActivity.OnContactChanged += onChanged;
            try
            {
                _f.Do("menu edit");
                _f.Do("type name Rex Quartzite");
                _f.Do("type phone +15553020042");
                _f.Do("tap Save");
                // The new number shows in the detail in its formatted US form.
                Assert.Contains("(555) 302-0042", _f.WaitForScreen("#contactDetail_name \"Rex Quartzite\""));
                // The id the edit reports equals the contact the call record points to, so the
                // edit kept the same contact.
                Assert.Equal(StateHub.Instance.Database.GetAsync<C3CallRecord>(record.Id).Result.ContactId, changed);
            }
            finally { ContactDetailActivity.OnContactChanged -= onChanged; }
            _f.Do("back");
            // The old name is quoted because it is a prefix of the new one and would otherwise
            // match the new row.
            Assert.DoesNotContain("\"Rex Quartz\"", _f.WaitForScreen("Rex Quartzite"));
            // The list came back without its open search; opening and closing it shows the tab's buttons again.
            _f.Do("menu contact_menu_search");
            _f.Do("menu contact_menu_search");
        }

        [Fact]
        public void AContactWithoutANumberOpensWithoutPhoneRowsOrCall()
        {
            // An empty quoted argument gives the contact no number but still adds an e-mail.
            _f.Do("contact add \"Kit Quorn\" \"\" kit@example.com");
            OpenDetail("Kit Quorn");
            var detail = _f.WaitForScreen("#contactDetail_name \"Kit Quorn\"");
            // The phone list exists with no rows, and without a number there is no free-call row
            // either.
            Assert.Contains("#contact_detail_phone_list_view rows=0", detail);
            Assert.DoesNotContain("#savvyFreeCallCell", detail);
            _f.Home();
        }

        [Fact]
        public void HashMatchingFindsAnAppUserWhateverTheNumberIsWrittenLikeAndNoOtherContact()
        {
            // A neighbouring number that belongs to no app user must stay unmatched.
            _f.Do("contact add \"Ray Quoll\" +15553020062");
            // The app user's contact is written in local dashed form while the server holds the
            // international form, and matching must still find it.
            AddAppUserContact("Rae Quoll", "+15553020061", "555-302-0061");
            Assert.False(IsAppUser("Ray Quoll"));
        }

        [Fact]
        public void SyncMatchesTheContactsAgainstTheAppUsersAgain()
        {
            _f.Do("contact add \"Sol Quirk\" +15553020071");
            // The contact starts unmarked; the server learns about the user only after that.
            Assert.False(Marked(AllContacts("Sol Quirk"), "Sol Quirk"));
            _f.Server.AddUser("Sol Quirk", "+15553020071");
            // The sync menu item runs the match again, and the mark must appear on the open list.
            _f.Do("menu contact_menu_sync");
            _f.WaitUntil(() => Marked(_f.Phone.Screen(), "Sol Quirk"), "Sol to show as an app user");
        }

        [Fact]
        public void InitialsTakeBothNameFormsOrHashForADigit()
        {
            // Initials take the first letters from the two name forms; a single name gives one
            // letter, and a name that starts with a digit gives "#".
            Assert.Equal("JS", Helper.GetInitialsByStr("John Smith", "Smith, John"));
            Assert.Equal("M", Helper.GetInitialsByStr("Madonna", "Madonna"));
            Assert.Equal("#", Helper.GetInitialsByStr("42 Club", "42 Club"));
        }
    }
}
