/*
 * Tests the invite screen and where its message goes, opening it the several ways the app does:
 * from the account menu, from add credits, from a contact's detail, from the end-of-call segue
 * with contacts, and straight from a recent number. Helpers read the user's invite code from the
 * fake server and build the expected link from it. Field reads a tagged text out of the screen
 * dump, and Send taps Send in the fake SMS or e-mail app and returns the one note it left. PickAll
 * waits until the contact picker has left out the matched app user before selecting everyone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using GenesisAndroid;
using GenesisShared;
using Savvy.Android;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>Step 7: invite friends: the invite code, SMS, e-mail and social sharing.</summary>
    [Collection("Phone")]
    public class InviteTests
    {
        /// <summary>
        /// Shared with the other "Phone" collection classes, so the logged-in user, contacts and
        /// notes persist across tests.
        /// </summary>
        readonly PhoneFixture _f;
        public InviteTests(PhoneFixture f) { _f = f; }

        /// <summary>
        /// Read from the fake server for the logged-in user each time, so Link always carries the
        /// current code.
        /// </summary>
        string Code => _f.Server.FindUser(_f.Username).InviteCode;
        string Link => "http://invites.example/invite?i=" + Code;

        /// <summary>Opens the invite screen from the main screen as InviteActivity.Start does; its screen once it shows the code.</summary>
        string OpenInvite(string number, int parentTab)
        {
            // Starts from the main screen because InviteActivity.Start is called with whatever
            // activity is on top.
            _f.Home();
            _f.Phone.Run(() => InviteActivity.Start(_f.Phone.TopActivity, number, parentTab));
            // Without a number the screen stays open and shows the code; with a number it hands on
            // to the SMS app at once, so the wait is for the messaging screen.
            return _f.WaitForScreen(number == null ? "#inviteCode \"" + Code + "\"" : "== MessagingActivity");
        }

        /// <summary>Opens the invite screen with the contacts the end-of-call screen's Invite segue hands on.</summary>
        string OpenInviteForContacts(Action onClose, params long[] ids)
        {
            _f.Home();
            // Runs on the phone's thread because it starts an activity and touches the application
            // object.
            _f.Phone.Run(() => {
                var main = _f.Phone.TopActivity;
                var app = (SavvyApp)main.Application;
                var contacts = ids.Select(id => C3Contact.WithContactId(id)).ToList();
                // Parameters are registered on the app under the activity type before the start,
                // which is how the invite screen receives the contacts, an empty backdrop and no
                // preferred method.
                app.RegisterActivityParameters(typeof(InviteActivity), new Dictionary<string, object> { { "Contacts", contacts }, { "Backdrop", null }, { "Method", InviteMethod.NoPref } });
                // The OnClose handler lets a test see when the invite screen closes.
                app.RegisterInterActivityEventHandlers(typeof(InviteActivity), new Dictionary<string, EventHandler> { { "OnClose", (s, e) => onClose() } });
                main.StartActivity(new Intent(main, typeof(InviteActivity)));
            });
            return _f.WaitForScreen("#inviteCode \"" + Code + "\"");
        }

        /// <summary>
        /// Returns the new contact's id, which the picker checks and which the invite screen takes
        /// as an extra.
        /// </summary>
        long AddContact(string name, string[] numbers, params string[] emails) => _f.Phone.Contacts.AddContact(name, numbers, emails);

        /// <summary>The text of the top screen's field with that tag.</summary>
        string Field(string tag) => Regex.Match(_f.Phone.Screen(), "tag=" + tag + " \"(.*)\"").Groups[1].Value;

        /// <summary>
        /// The fake SMS and e-mail apps leave notes that start with these prefixes; other notes are
        /// ignored.
        /// </summary>
        IEnumerable<string> Sent() => _f.Phone.Notes.Where(n => n.StartsWith("[sms]") || n.StartsWith("[e-mail]"));

        /// <summary>Taps Send in the SMS or e-mail app; the note it leaves.</summary>
        string Send()
        {
            // Counting first and skipping that many keeps only notes from this tap, and Single
            // fails unless exactly one message was sent.
            var notes = Sent().Count();
            _f.Do("tap Send");
            return Sent().Skip(notes).Single();
        }

        /// <summary>In the contact picker, once it lists the names and leaves out the others (the app user known as one): select all, Done.</summary>
        void PickAll(long appUser, string[] listed, string[] leftOut)
        {
            // Waits both for the address book to know the app user and for the picker to show the
            // listed names without the left-out ones, so select-all never ticks an app user.
            _f.WaitUntil(() => {
                var screen = _f.Phone.Screen();
                return _f.Phone.Run(() => StateHub.Instance.AddressBook.SavvyUsers.Exists(c => c.Id == appUser))
                    && screen.Contains("== SelectContactsActivity") && listed.All(screen.Contains) && !leftOut.Any(screen.Contains);
            }, "the picker's contacts");
            // Select-all then Done sends the invite to every listed contact.
            _f.Do("tap select_all_button");
            _f.Do("menu contact_menu_finish");
        }

        [Fact]
        public void FromTheAccountMenuTheCodeTheSocialSharesAndTheReferralLink()
        {
            // Opened with the refer-friends tab as parent, the screen shows the social shares and
            // the referral code.
            var screen = OpenInvite(null, (int)ContactActivity.ShareLocation.ReferFriends);
            Assert.Contains("#view_referrra_code", screen);
            foreach (var service in new[] { "fb", "twitter" })
            {
                // Each social share opens a share sheet whose text holds the invite link.
                _f.Do("tap " + service + "_invite_linearlayout");
                Assert.Contains(Link, _f.WaitForScreen(": Share"));
                _f.Do("tap Send");
                // With no account set up, Send gives this error dialog; going back then tells the
                // invite screen the share was cancelled.
                Assert.Contains("You must first choose an account to send from.", _f.Phone.Screen());
                _f.Do("dialog OK");
                _f.Do("back");
                Assert.Contains("The invitation was cancelled.", _f.WaitForScreen("== InviteActivity"));
                _f.Do("dialog OK");
            }
            _f.Do("tap view_referrra_code");
            _f.WaitUntil(() => _f.Phone.TopActivity is ReferralCodeActivity, "the referral code screen");
            _f.Home();
        }

        [Fact]
        public void FromAddCreditsMessageAndEmailGoToThePickedContactsLeavingAppUsersOut()
        {
            // Registered on the server, so this contact becomes an app user and must never be
            // offered an invite.
            _f.Server.AddUser("InvHal", "+15557140059");
            var hal = AddContact("InvHal", new[] { "+15557140059" }, "inv.hal@example.com");
            AddContact("InvIda", new[] { "+15557140051", "+15557140052" }, "inv.ida@example.com");
            AddContact("InvJon", new[] { "+15557140053" }, "inv.jon@example.com", "inv.jon2@example.com");
            // With no number, this contact is left out of the SMS picker but listed in the e-mail
            // one.
            AddContact("InvKim", new string[0], "inv.kim@example.com");
            _f.Home();
            _f.Do("tab 2");
            _f.Do("tap add_credits");
            _f.Do("tap inviteFirendCell");
            // Opened from add credits, the screen offers no social shares.
            Assert.DoesNotContain("#fb_invite_linearlayout", _f.WaitForScreen("#inviteCode \"" + Code + "\""));

            _f.Do("tap MessageLinearLayout");
            PickAll(hal, new[] { "InvIda", "InvJon" }, new[] { "InvHal", "InvKim" });
            _f.WaitForScreen("== MessagingActivity");
            // Recipients are split by ';'; only the first number of each contact is used, so the
            // second one is absent.
            var to = Field("to").Split(';');
            Assert.Contains("+15557140051", to);
            Assert.Contains("+15557140053", to);
            Assert.DoesNotContain("+15557140052", to);
            Assert.DoesNotContain("+15557140059", to);
            Assert.Contains(Link, Send());

            _f.Do("tap EmailLinearLayout");
            PickAll(hal, new[] { "InvIda", "InvJon", "InvKim" }, new[] { "InvHal" });
            _f.WaitForScreen("== EmailActivity");
            // Every blind-copy address must be one of the four, and the app user's address must
            // not be among them.
            var bcc = Field("bcc").Split(", ");
            Assert.Subset(bcc.ToHashSet(), new HashSet<string> { "inv.ida@example.com", "inv.jon@example.com", "inv.jon2@example.com", "inv.kim@example.com" });
            Assert.DoesNotContain("inv.hal@example.com", bcc);
            Assert.Contains(Link, Send());
            _f.Home();
        }

        [Fact]
        public void FromAContactsDetailOrTheEndOfCallOnlyThatContactsOptionsGoToIt()
        {
            var dan = AddContact("InvDan", new[] { "+15557140011", "+15557140012" }, "inv.dan@example.com");
            _f.Home();
            _f.Phone.Run(() => {
                var main = _f.Phone.TopActivity;
                var intent = new Intent(main, typeof(InviteActivity));
                // A long extra, as the detail screen passes it; with one contact given, no picker
                // is shown.
                intent.PutExtra("contactID", dan);
                main.StartActivity(intent);
            });
            var screen = _f.WaitForScreen("#inviteCode \"" + Code + "\"");
            // With one contact, neither the social shares nor the referral code show.
            Assert.DoesNotContain("#fb_invite_linearlayout", screen);
            Assert.DoesNotContain("#view_referrra_code", screen);
            _f.Do("tap MessageLinearLayout");
            _f.WaitForScreen("== MessagingActivity");
            // The SMS goes to the contact's first number only.
            Assert.StartsWith("[sms] to +15557140011: ", Send());
            _f.Do("tap EmailLinearLayout");
            _f.WaitForScreen("== EmailActivity");
            Assert.Contains("bcc inv.dan@example.com subject", Send());

            bool closed = false;
            var eve = AddContact("InvEve", new string[0], "inv.eve@example.com");
            screen = OpenInviteForContacts(() => closed = true, eve);
            // A contact with no number gets no message option, only e-mail.
            Assert.DoesNotContain("#MessageLinearLayout", screen);
            Assert.DoesNotContain("#fb_invite_linearlayout", screen);
            _f.Do("tap EmailLinearLayout");
            _f.WaitForScreen("== EmailActivity");
            Assert.Contains("bcc inv.eve@example.com subject", Send());
            // Leaving the screen closes it, which has to call the registered OnClose handler.
            _f.Home();
            Assert.True(closed);
        }

        [Fact]
        public void FromARecentNumberTheSmsAppGetsItAndTheInviteScreenCloses()
        {
            // With a number, the invite screen finishes itself once the SMS app opens, and after
            // sending the main screen is back on top.
            OpenInvite("+15557140041", -1);
            Assert.Equal("+15557140041", Field("to"));
            Assert.DoesNotContain(_f.Phone.Activities, a => a is InviteActivity);
            Assert.Contains(Link, Send());
            Assert.IsType<SavvyMainActivity>(_f.Phone.TopActivity);
        }

        [Fact]
        public void LeavingThePickerWithNothingSelectedSendsNothing()
        {
            OpenInvite(null, -1);
            var sent = Sent().Count();
            _f.Do("tap MessageLinearLayout");
            _f.WaitForScreen("== SelectContactsActivity");
            // Back leaves the SMS picker, and the menu's up item leaves the e-mail one; neither
            // may send.
            _f.Do("back");
            _f.Do("tap EmailLinearLayout");
            _f.WaitForScreen("== SelectContactsActivity");
            _f.Do("menu up");
            _f.WaitForScreen("== InviteActivity");
            // Waits for the phone to go idle so any late send or screen change would show before
            // the checks.
            _f.Phone.WaitIdle();
            Assert.IsType<InviteActivity>(_f.Phone.TopActivity);
            Assert.Equal(sent, Sent().Count());
            _f.Home();
        }

        [Fact]
        public void TheSmsGoesToEachContactsFirstNumberAndTheEmailToAllAddressesInBlindCopy()
        {
            // Two contacts, the first with two numbers and two addresses, show how each channel
            // picks recipients.
            var fay = AddContact("InvFay", new[] { "+15557140021", "+15557140022" }, "inv.fay@example.com", "inv.fay2@example.com");
            var gus = AddContact("InvGus", new[] { "+15557140023" }, "inv.gus@example.com");
            OpenInviteForContacts(() => { }, fay, gus);
            _f.Do("tap MessageLinearLayout");
            _f.WaitForScreen("== MessagingActivity");
            // In contact order, each contact's first number only, joined with ';'.
            Assert.Equal("+15557140021;+15557140023", Field("to"));
            Send();
            _f.Do("tap EmailLinearLayout");
            _f.WaitForScreen("== EmailActivity");
            // The e-mail is addressed to the app's own invite address, and every address of every
            // contact goes in blind copy, joined with ", ".
            Assert.Equal("invite@invites.example", Field("to"));
            Assert.Equal("inv.fay@example.com, inv.fay2@example.com, inv.gus@example.com", Field("bcc"));
            _f.Home();
        }

        [Fact]
        public void TheLinkCarriesTheCodeAndTheEscapedNameWhenTheUserHasOne()
        {
            // The current name is kept so the finally block can type it back; null becomes empty
            // so it can be typed.
            var original = StateHub.Instance.CurrentUser.Name ?? "";
            void SetName(string name)
            {
                _f.Home();
                _f.Do("tab 2");
                // Typing into the profile's name field and pressing enter saves the new name.
                _f.Do("type name_field " + name);
                _f.Do("key name_field enter");
            }
            try
            {
                SetName("Ann Lee & Co");
                OpenInvite("+15557140031", -1);
                // The name is appended as an n parameter with percent escapes: each space becomes
                // %20 and the ampersand becomes %26.
                Assert.EndsWith(Link + "&n=Ann%20Lee%20%26%20Co", Field("body"));
                // An empty name leaves out the n parameter, so the body ends with the bare link.
                SetName("");
                OpenInvite("+15557140031", -1);
                Assert.EndsWith(Link, Field("body"));
            }
            finally { SetName(original); _f.Home(); }
        }
    }
}
