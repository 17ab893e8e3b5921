/*
 * Drives the app's account tab end to end through the shared PhoneFixture. Each test opens the tab
 * from the main screen, acts through text commands passed to _f.Do, and waits on or checks the
 * phone's screen dump as text. After each change the test compares the server's record of the user
 * (Me) with the app's loaded user. Screens show the app's copy, which changes only once ReloadUser
 * has fetched it again. Tests that change the balance, the free-call flag or a claimed code put
 * them back in finally blocks. They then call Home, so the next test starts from the same account
 * on the main screen.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Vending.Billing;
using GenesisShared;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>Step 6: the account tab, credits and the store, caller ID, referral code, calling rates, help.</summary>
    [Collection("Phone")]
    public class AccountTests
    {
        /// <summary>
        /// xUnit runs the classes of the "Phone" collection one at a time, and they all use this
        /// fixture's phone, server and user. Each test must leave them as it found them.
        /// </summary>
        readonly PhoneFixture _f;
        public AccountTests(PhoneFixture f) { _f = f; }

        /// <summary>
        /// Evaluated on every access, so the lambdas given to WaitUntil query the server again on
        /// each poll instead of reading a value taken once.
        /// </summary>
        SavvyServer.User Me => _f.Server.FindUser(_f.Username);

        /// <summary>Back to the main screen, past an alert that only its button closes.</summary>
        void Home()
        {
            // The dump shows this marker only while such an alert is open, and then OK is tapped
            // first so _f.Home is not blocked by it. On any other screen nothing is tapped.
            if (_f.Phone.Screen().Contains("| buttons: [OK]")) _f.Do("dialog OK");
            _f.Home();
        }

        void OpenAccountTab()
        {
            Home();
            // Passing through tab 0 means tab 2 is selected afresh even if the account tab was
            // already showing.
            _f.Do("tab 0");
            _f.Do("tab 2");
            // The version label is taken as the sign that the account tab has drawn. The tests
            // read the rest of the tab from later dumps.
            _f.WaitForScreen("#VersionInfo");
        }

        /// <summary>The app's user as the service has it now (the screens show the loaded user).</summary>
        void ReloadUser()
        {
            // The reload is started through _f.Phone.Run and its task is polled with WaitUntil
            // rather than waited on here.
            var load = _f.Phone.Run(() => StateHub.Instance.GetUserInfoAsync(true));
            _f.WaitUntil(() => load.IsCompleted, "the account information");
        }

        /// <summary>Puts the balance back as it was, on the service and in the app.</summary>
        void RestoreBalance(int balance)
        {
            // The server is set first and the app then reads the user again. In the other order
            // the app would keep showing the changed balance.
            _f.Server.SetBalance(_f.Username, balance);
            ReloadUser();
        }

        /// <summary>The text of the checked row of the caller ID list.</summary>
        string CheckedCallerId()
        {
            // In the dump a checked row's checkbox marker is on one line and the row's label, in
            // double quotes, is on the next. Splitting a next line of "+1 201-555-0141" on quotes
            // gives that number at index 1. With no checked row the result is null.
            var lines = _f.Phone.Screen().Split('\n');
            var i = Array.FindIndex(lines, l => l.Contains("#simple_Checkbox [x]"));
            return i < 0 ? null : lines[i + 1].Split('"')[1];
        }

        void AddNumberScreen(string number)
        {
            // This leaves the number typed but not sent. Callers then tap sms_btn or Voice_btn to
            // choose how the PIN is delivered.
            _f.Do("tap PhoneNumbers");
            _f.Do("tap add_another_number_button");
            _f.Do("type add_phone_number_yourPhoneNumber " + number);
        }

        void EnterPin(string pin, string expected)
        {
            // expected is the text the next screen must hold. For a wrong PIN it is the error
            // message, and for a right one it is the number as the caller ID list shows it.
            _f.Do("type verifyNumberCodeField " + pin);
            _f.Do("tap verifyNumberCodeSetButton");
            _f.WaitForScreen(expected, 5000);
        }

        [Fact]
        public void TheAccountTabShowsAndSavesTheNameShowsTheBalanceAndOpensTheDialPad()
        {
            // Balances count 10000 units to the dollar, as the format below shows: 123400 reads
            // "$12.34".
            var balance = Me.Balance;
            // With the free first call off, the tab shows the balance value. The finally block
            // turns the flag back on, and the last check expects the free-call text instead.
            _f.Server.SetFreeCall(_f.Username, false);
            ReloadUser();
            try
            {
                OpenAccountTab();
                _f.WaitForScreen(string.Format("#balance_value \"${0:0.00}\"", balance / 10000f));
                _f.Do("type name_field Account Tester");
                _f.Do("key name_field enter");
                // The name is saved on the enter key, so the server's copy is polled until it
                // matches.
                _f.WaitUntil(() => Me.Name == "Account Tester", "the name on the server");
                _f.Do("tap float_button");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.InCallActivity, "the dial pad");
            }
            finally
            {
                // The flag is restored, then the user is reloaded, then Home is called.
                // Re-entering the tab afterwards must show both the saved name and the restored
                // flag.
                _f.Server.SetFreeCall(_f.Username, true);
                ReloadUser();
                Home();
            }
            _f.Do("tab 0");
            _f.Do("tab 2");
            Assert.Contains("#balance_text \"Your first call is free\"", _f.WaitForScreen("#name_field \"Account Tester\""));
        }

        [Fact]
        public void AddCreditsListsTheProductsAndAnUnpaidPurchaseFailsWithItsMessage()
        {
            var balance = Me.Balance;
            int failed = 0, succeeded = 0;
            // These count how often the shared store raises each event during this test. The
            // handlers are removed in finally so events from later tests are not counted.
            Action onFailed = () => failed++, onSucceeded = () => succeeded++;
            var store = StateHub.Instance.Store;
            store.OnTransactionFailed += onFailed;
            store.OnTransactionSucceeded += onSucceeded;
            try
            {
                OpenAccountTab();
                _f.Do("tap add_credits");
                // The $20.00 item is the sign that the product list has loaded. The other checks
                // read that same dump.
                var screen = _f.WaitForScreen("\"$20.00 Credit\"");
                Assert.Contains("\"$5.00 Credit\"", screen);
                Assert.Contains("#balance_value \"$", screen);
                _f.Do("tap $10.00 Credit");
                _f.WaitForScreen("Buy credit_10");
                // No paid purchase was arranged, so the service's receipt check logs UNPAID and
                // the app shows Purchase Failed.
                _f.Do("tap Buy");
                screen = _f.WaitForScreen("dialog: Purchase Failed");
                Assert.Contains("The purchase was not paid", screen);
                // Exactly one failure and no success are expected.
                Assert.Equal((1, 0), (failed, succeeded));
                // An unpaid purchase must leave the service's balance unchanged.
                Assert.Equal(balance, Me.Balance);
                Assert.Contains(_f.Server.Log, l => l.Contains("iap.validateReceipt") && l.Contains("UNPAID"));
                _f.Do("dialog OK");
                _f.Do("tap inviteFirendCell");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.InviteActivity, "the invite screen");
            }
            finally
            {
                store.OnTransactionFailed -= onFailed;
                store.OnTransactionSucceeded -= onSucceeded;
                Home();
            }
        }

        [Fact]
        public void APaidPurchaseFromThePurchaseDialogIsCreditedWithTheServicesBalanceAndRaisesSucceeded()
        {
            var balance = Me.Balance;
            int succeeded = 0;
            Action onSucceeded = () => succeeded++;
            try
            {
                OpenAccountTab();
                _f.Do("tap add_credits");
                _f.WaitForScreen("\"$5.00 Credit\"");
                // MakePurchase is run on the phone with the top activity, and the purchase dialog
                // is expected at once. The finally block removes onSucceeded from the store's
                // OnTransactionSucceeded so the handler is not left on the shared store.
                _f.Phone.Run(() => Savvy.Android.ActivityExtension.MakePurchase(_f.Phone.TopActivity, onSucceeded, null));
                Assert.Contains("dialog: Add Credits | items: [0] $5.00 Credit [1] $10.00 Credit [2] $20.00 Credit", _f.Phone.Screen());
                // This must come before Buy so that this purchase is treated as paid, unlike the
                // one in the previous test.
                PlayBilling.PayNextPurchase();
                _f.Do("dialog item 0");
                _f.Do("tap Buy");
                // Item 0 is the $5.00 credit, worth 50000 units. From a balance of 20000 the
                // dialog must read $7.00, since (20000 + 50000) / 10000 = 7.00.
                var shown = string.Format("${0:0.00}", (balance + 50000) / 10000f);
                Assert.Contains("Your balance is now " + shown, _f.WaitForScreen("dialog: Success"));
                Assert.Equal(1, succeeded);
                Assert.Equal(balance + 50000, Me.Balance);
                // The app's loaded user must carry the new balance as well as the service's
                // record.
                Assert.Equal(balance + 50000, StateHub.Instance.CurrentUser.Balance);
            }
            finally
            {
                StateHub.Instance.Store.OnTransactionSucceeded -= onSucceeded;
                RestoreBalance(balance);
                Home();
            }
        }

        [Fact]
        public void ANumberIsVerifiedWithThePinFromTheLogAfterAWrongPinAndAResendThenSwitchedAndDeleted()
        {
            // These are the digits the server logs the PIN under and keeps as the caller ID for
            // the number typed as 201-555-0141.
            const string number = "12015550141";
            OpenAccountTab();
            try
            {
                AddNumberScreen("201-555-0141");
                _f.Do("tap sms_btn");
                _f.WaitForScreen("#verifyNumberCodeTimerLabel \"Resend PIN in");
                // The PIN is read from the server's log, so the test first waits for it to be
                // logged.
                _f.WaitUntil(() => _f.Server.LastPin(number) != null, "the PIN in the server's log");
                var first = _f.Server.LastPin(number);
                // A wrong PIN is 0000, or 1111 when 0000 happens to be the PIN sent.
                EnterPin(first == "0000" ? "1111" : "0000", "The PIN you entered is incorrect.");
                _f.Do("dialog OK");
                // The resend label shows only after the resend timer has run out, hence the long
                // wait.
                _f.WaitForScreen("#verifyNumberCodeResendpinLabel \"Resend PIN\"", 25000);
                _f.Do("tap Resend PIN");
                // Two log lines with "PIN" and the number mean the resend reached the server. The
                // next entry relies on LastPin now giving the resent PIN.
                _f.WaitUntil(() => _f.Server.Log.Count(l => l.Contains("PIN") && l.Contains("+" + number)) == 2, "a second PIN");
                EnterPin(_f.Server.LastPin(number), "\"+1 201-555-0141\"");
                Assert.IsType<Savvy.Android.CallerIDActivity>(_f.Phone.TopActivity);
                // A newly verified number becomes the checked caller ID both on screen and on the
                // server.
                Assert.Equal("+1 201-555-0141", CheckedCallerId());
                _f.WaitUntil(() => !Me.UseSystemCallerID && Me.UserCallerID == number, "the number as caller ID");

                _f.Do("tap System caller ID");
                Assert.Equal("System caller ID", CheckedCallerId());
                _f.WaitUntil(() => Me.UseSystemCallerID, "the system caller ID");

                _f.Do("longtap +1 201-555-0141");
                _f.Do("dialog Delete");
                // Deleting the only added number leaves one row, the system caller ID.
                _f.WaitForScreen("#callerid_listview rows=1");
                _f.WaitUntil(() => Me.Numbers.Count == 0, "the number to be deleted");
                _f.Do("back");
                Assert.IsType<Savvy.Android.SavvyMainActivity>(_f.Phone.TopActivity);
            }
            finally { Home(); }
        }

        [Fact]
        public void AnInvalidNumberWrongPinsAndTooManyFailuresShowTheirErrors()
        {
            OpenAccountTab();
            try
            {
                // "12" is refused as a number, so an error dialog shows instead of a PIN being
                // sent.
                AddNumberScreen("12");
                _f.Do("tap sms_btn");
                _f.WaitForScreen("This is not a valid phone number");
                _f.Do("dialog OK");
                // Spaces are accepted: the PIN is then logged under 12015550142.
                _f.Do("type add_phone_number_yourPhoneNumber 201 555 0142");
                _f.Do("tap Voice_btn");
                _f.WaitUntil(() => _f.Server.LastPin("12015550142") != null, "the PIN");
                Assert.Contains(_f.Server.Log, l => l.StartsWith("Voice call to +12015550142"));
                var wrong = _f.Server.LastPin("12015550142") == "0000" ? "1111" : "0000";
                // Two wrong PINs each show the incorrect-PIN message. The third shows Too many
                // failed attempts and leads back to the add-number screen with no number saved.
                for (int i = 0; i < 2; i++)
                {
                    EnterPin(wrong, "The PIN you entered is incorrect.");
                    _f.Do("dialog OK");
                }
                EnterPin(wrong, "Too many failed attempts.");
                _f.Do("dialog OK");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.AddPhoneNumberActivity, "the way back to the number");
                Assert.Empty(Me.Numbers);
            }
            finally { Home(); }
        }

        [Fact]
        public void DeletingTheCallerIdNumberSwitchesToTheSystemCallerIdAndDeletingAnotherKeepsIt()
        {
            // Each number is added and confirmed through MagellanAPI on the phone. Each step waits
            // for its callback, since confirming needs the PIN that the add logged.
            foreach (var digits in new[] { "12015550143", "12015550144" })
            {
                bool sent = false, confirmed = false;
                _f.Phone.Run(() => new MagellanAPI().AddPhoneNumber("US", digits, "sms", r => sent = true));
                _f.WaitUntil(() => sent, "the PIN for " + digits);
                _f.Phone.Run(() => new MagellanAPI().ConfirmPhoneNumber("US", digits, _f.Server.LastPin(digits), r => confirmed = true));
                _f.WaitUntil(() => confirmed, "the number " + digits);
            }
            // The user is read again so the caller ID list includes the two new numbers.
            ReloadUser();
            OpenAccountTab();
            try
            {
                _f.Do("tap PhoneNumbers");
                // The three rows are the system caller ID and the two numbers.
                _f.WaitForScreen("#callerid_listview rows=3");
                // This makes ...0143 the caller ID before the other number is deleted.
                _f.Do("tap +1 201-555-0143");
                _f.Do("longtap +1 201-555-0144");
                _f.Do("dialog Delete");
                _f.WaitForScreen("#callerid_listview rows=2");
                // Deleting a number that is not the caller ID leaves the checked row and the
                // server's caller ID as they were.
                Assert.Equal("+1 201-555-0143", CheckedCallerId());
                _f.WaitUntil(() => !Me.UseSystemCallerID && Me.UserCallerID == "12015550143", "the caller ID to stay");

                // Deleting the number in use moves the check, and the app's and server's flags, to
                // the system caller ID.
                _f.Do("longtap +1 201-555-0143");
                _f.Do("dialog Delete");
                _f.WaitForScreen("#callerid_listview rows=1");
                Assert.Equal("System caller ID", CheckedCallerId());
                Assert.True(StateHub.Instance.CurrentUser.UseSystemCallerID);
                _f.WaitUntil(() => Me.UseSystemCallerID && Me.Numbers.Count == 0, "the system caller ID");
            }
            finally { Home(); }
        }

        [Fact]
        public void AFriendsCodeCreditsTheAccountOnceAndABadCodeIsRefused()
        {
            var balance = Me.Balance;
            // The adduser reply names the new user's invite code, and the regex captures the word
            // after "invite code". The users listing must show the same code, which confirms the
            // capture.
            var code = Regex.Match(_f.Server.Command("adduser Referring Friend +15550106677"), "invite code (\\w+)").Groups[1].Value;
            Assert.Contains("invite code " + code, _f.Server.Command("users"));
            OpenAccountTab();
            try
            {
                _f.Do("tap ReferralCode");
                // A code that does not exist is refused, and the balance does not change.
                _f.Do("type GiveCredit NOT-A-CODE");
                _f.Do("tap GetCredit");
                _f.WaitForScreen("This code cannot be claimed");
                _f.Do("dialog OK");
                Assert.Equal(balance, Me.Balance);

                // The code is entered in lower case and still accepted. The balance rises by the
                // server's InviteCredit on both sides.
                _f.Do("type GiveCredit " + code.ToLowerInvariant());
                _f.Do("tap GetCredit");
                _f.WaitForScreen("dialog: Success");
                Assert.Equal(balance + _f.Server.Settings.InviteCredit, Me.Balance);
                Assert.Equal(balance + _f.Server.Settings.InviteCredit, StateHub.Instance.CurrentUser.Balance);
                _f.Do("dialog OK");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.SavvyMainActivity, "the account screen");

                // The same code, claimed again in its own case, is refused and the balance keeps a
                // single InviteCredit.
                _f.Do("tap ReferralCode");
                _f.Do("type GiveCredit " + code);
                _f.Do("tap GetCredit");
                _f.WaitForScreen("This code cannot be claimed");
                Assert.Equal(balance + _f.Server.Settings.InviteCredit, Me.Balance);
            }
            finally
            {
                // Clears the claim on the server's record of the user before the balance is
                // restored, so the code can be claimed again.
                Me.ClaimedCode = null;
                RestoreBalance(balance);
                Home();
            }
        }

        [Fact]
        public void CallingRatesListCountriesInSectionsSearchAndShowACountrysRatesAndDestinations()
        {
            OpenAccountTab();
            try
            {
                _f.Do("tap CallingRates");
                // The United Kingdom row appearing means the country list has loaded.
                _f.WaitForScreen("#txtCountry \"United Kingdom\"");
                var rate = StateHub.Instance.Rate;
                Assert.NotEmpty(rate.SectionTitles);
                // Each section title must begin the name of the country at that section's
                // position. For a title "G", the country there must start with G.
                for (int i = 0; i < rate.SectionTitles.Count; i++)
                    Assert.StartsWith(rate.SectionTitles[i], rate.AllCountries[rate.SectionPositions[i]].LocalizedName);
                // There must be one section per distinct first letter of the localized names, so
                // no letter is split or missed.
                Assert.Equal(rate.SectionTitles.Count, rate.AllCountries.Select(c => c.LocalizedName[0]).Distinct().Count());
                Assert.Equal(new[] { "Germany - Landline", "Germany - Mobile" }, rate.AllCountries.Single(c => c.Name == "Germany").Destinations.Select(d => d.Name));

                _f.Do("menu action_search");
                // "united" must narrow the search list to two rows, and Canada is not among them.
                _f.Do("type Search united");
                var screen = _f.WaitForScreen("#lstCountriesForSearch rows=2");
                Assert.DoesNotContain("\"Canada\"", screen);
                _f.Do("tap United Kingdom");
                screen = _f.WaitForScreen("#countryName \"United Kingdom +44\"");
                Assert.Contains("#countryFlag image=", screen);
                Assert.Contains("#balance_value \"$", screen);
                Assert.Contains("#destinationName \"United Kingdom - Mobile\"", screen);
                Assert.Contains("#destinationRate \"$0.03/min\"", screen);

                // The add-credit button on the country's rates leads to Add Credits, and a
                // destination row opens the dial pad.
                _f.Do("tap add_credit_button");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.AddCreditsActivity, "Add Credits");
                _f.Do("back");
                _f.Do("tap United Kingdom - Mobile");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.InCallActivity, "the dial pad");

                // Back in the list with the search cleared, a row picks the country it shows.
                _f.Do("back");
                _f.Do("back");
                _f.Do("type Search ");
                // Row 0 must open the first country of AllCountries, with its dial code after the
                // plus sign.
                _f.Do("row lstCountries 0");
                _f.WaitForScreen("#countryName \"" + rate.AllCountries[0].LocalizedName + " +");
            }
            finally { Home(); }
        }

        [Fact]
        public void SearchingTheCountriesBeforeTheRatesHaveLoadedWaitsForThem()
        {
            // The settings are kept so Restart can bring the same server back.
            var settings = _f.Server.Settings;
            // With the server stopped and the XMPP connection down, the rates cannot load during
            // the test.
            _f.Server.Stop();
            _f.WaitUntil(() => !EventHub.Instance.XmppConnected(), "the connection to drop");
            try
            {
                _f.Phone.Run(() => StateHub.Instance.Rate.AllCountries.Clear());   // as at start, before the rates load
                OpenAccountTab();
                _f.Do("tap CallingRates");
                _f.Do("menu action_search");
                _f.Do("type Search ger");
                // With no countries loaded, the search shows a progress bar rather than results.
                Assert.Contains("#loadProgressBar", _f.Phone.Screen());
            }
            finally
            {
                // The server is restarted and the test waits for the reconnection, so later tests
                // begin connected.
                _f.Restart(settings);
                _f.WaitUntil(() => EventHub.Instance.XmppConnected(), "the connection to come back");
                Home();
            }
        }

        [Fact]
        public void RatesReadInDollarsOrCentsPerMinute()
        {
            // Rates count 10000 units to the dollar per minute: 200 gives $0.02 and 15000 gives
            // $1.50. 25 keeps four places as $0.0025.
            Assert.Equal("$0.02/min", C3Rate.FormatCallingRate(200));
            Assert.Equal("$0.0025/min", C3Rate.FormatCallingRate(25));
            Assert.Equal("$1.50/min", C3Rate.FormatCallingRate(15000));
            // With addCents the rate reads in cents, 100 units each: 200 gives 2¢ and 1234 gives
            // 12.34¢.
            Assert.Equal("2¢/min", C3Rate.FormatCallingRate(200, addCents: true));
            Assert.Equal("12.34¢/min", C3Rate.FormatCallingRate(1234, addCents: true));
        }

        [Fact]
        public void GetCreditsOpensTheWebPageWithAFreshTokenHelpOpensTheHelpPageAndTheVersionShows()
        {
            OpenAccountTab();
            try
            {
                var commit = StateHub.Instance.GitCommitHash;
                // The version line holds the first seven characters of GitCommitHash, or the whole
                // hash if it is shorter.
                Assert.Contains("#VersionInfo \"Version 1.0 (1) " + commit.Substring(0, Math.Min(7, commit.Length)) + "\"", _f.Phone.Screen());
                _f.WaitForScreen("tag=tooltip \"Invite friends to Savvy");
                _f.Do("tap tooltip");
                // Tapping the tooltip removes it from the screen.
                Assert.DoesNotContain("tag=tooltip", _f.Phone.Screen());

                string[] secrets = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    // Only notes added after this count are searched, so the second pass cannot
                    // pick up the first pass's browser URL.
                    var notes = _f.Phone.Notes.Count;
                    _f.Do("tap ManageAccount");
                    _f.WaitUntil(() => _f.Phone.Notes.Skip(notes).Any(n => n.StartsWith("[browser] ")), "the browser");
                    var url = _f.Phone.Notes.Skip(notes).First(n => n.StartsWith("[browser] "));
                    Assert.Contains("/account/authenticate/validate?platform=Android&version=1.0&secret=", url);
                    // Seven is the length of "secret=", so the rest of the URL after it is taken
                    // and unescaped. It must be one of the user's Sats on the server.
                    secrets[i] = Uri.UnescapeDataString(url.Substring(url.IndexOf("secret=") + 7));
                    Assert.Contains(secrets[i], Me.Sats);
                    _f.Do("back");
                }
                // The two taps must get different secrets.
                Assert.NotEqual(secrets[0], secrets[1]);

                _f.Do("tap FeedbackAndSupport");
                // Help opens a web view on a screen titled Help.
                Assert.Contains("#webView url=https://support.example/", _f.WaitForScreen("title: Help"));
                _f.Do("back");
                _f.Do("tap GetFreeCredit");
                _f.WaitUntil(() => _f.Phone.TopActivity is Savvy.Android.InviteActivity, "the invite screen");
            }
            finally { Home(); }
        }
    }
}
