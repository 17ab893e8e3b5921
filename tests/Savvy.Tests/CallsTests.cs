/*
 * Tests the app's calling flow against the test server. This covers the dial pad, outgoing calls
 * through to the end-of-call screen, incoming calls, notification actions and CanMakeCall. The
 * constructor runs before every test and resets shared state. It ends all server calls, waits
 * until the app holds no call, goes home, turns off the free first call and sets a balance of
 * 20000. Every test therefore starts paying per minute with the same funds. Tests act through
 * _f.Do commands and wait on screen text or the server's call records. Outcomes are read back from
 * the app's C3CallRecord table.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GenesisShared;
using Savvy.Android;
using Xunit;

namespace Savvy.Tests
{
    /// <summary>Step 3: the dial pad, outgoing and incoming calls, in-call controls, the end-of-call screen.</summary>
    [Collection("Phone")]
    public class CallsTests
    {
        /// <summary>
        /// This is the form the app stores in its call records. Tests type it without the leading
        /// 1, because the dial pad is on dial code 1.
        /// </summary>
        const string Number = "12015550123";
        readonly PhoneFixture _f;

        public CallsTests(PhoneFixture f)
        {
            _f = f;
            // Hangup is repeated until it returns false, ending every call a previous test left on
            // the server.
            while (_f.Server.Hangup()) { }
            _f.WaitUntil(() => _f.Phone.Run(() => CallHub.Instance.GetLatestCall()) == null, "no call to be left");
            _f.Home();
            _f.Server.SetFreeCall(_f.Username, false);
            // 20000 units is $2.00. At 200 per minute, the $0.02/min rate, that is the 100 minutes
            // the dial pad shows.
            SetBalance(20000);
        }

        /// <summary>The server's balance, and the app's account information read again.</summary>
        void SetBalance(int balance)
        {
            _f.Server.SetBalance(_f.Username, balance);
            // Blocks on the reload and asserts that it returned a user, so the screens that follow
            // show the new balance.
            Assert.NotNull(_f.Phone.Run(() => StateHub.Instance.GetUserInfoAsync(true)).Result);
        }

        void OpenDialPad()
        {
            _f.Do("tab 2");
            _f.Do("tap float_button");
            // SelectCountryButton appearing means the dial pad is up. The idle wait lets it settle
            // before digits are tapped.
            _f.WaitForScreen("SelectCountryButton");
            _f.Phone.WaitIdle(300);
        }

        void Type(string digits)
        {
            foreach (var d in digits)
                _f.Do("tap " + (d == '*' ? "numbers_star" : d == '#' ? "numbers_pound" : d == '0' ? "numbers_0" : "numbers_button_" + d));
        }

        /// <summary>Dials the number from the dial pad and waits until the far end answers.</summary>
        void CallAndAnswer(string number)
        {
            OpenDialPad();
            Type(number);
            // The rate label appearing shows that the number's rate was found before dialing.
            _f.WaitForScreen("CallingRateLabel \"$0.02/min\"");
            _f.Do("tap DialButton");
            // A status starting "0:0" is the call timer, shown once the call is answered.
            _f.WaitForScreen("CallStatusLabel \"0:0");
        }

        SavvyServer.Call LastServerCall() => _f.Server.Calls.Last();

        [Fact]
        public void TheDialPadFormatsSwitchesCountryRatesAndRecallsTheLastNumber()
        {
            OpenDialPad();
            Type("20155501");
            var screen = _f.Phone.Screen();
            Assert.Contains("NumberLabel \"(201) 555-01\"", screen);
            Type("23");
            // With 20000 units at 200 per minute, the talk time reads 100 minutes.
            screen = _f.WaitForScreen("TalkTimeLabel \"100 minutes\"");
            Assert.Contains("CallingRateLabel \"$0.02/min\"", screen);
            Assert.Contains("ContactNameButton \"Add Contact\"", screen);
            _f.Do("tap ContactNameButton");
            Assert.Contains("items: [0]", _f.Phone.Screen());
            _f.Do("dialog Cancel");
            // A tap on delete removes one digit and a long tap clears the field. The replace makes
            // an empty label read the same whether the dump writes empty quotes or nothing.
            _f.Do("tap numbers_delete");
            Assert.Contains("NumberLabel \"(201) 555-012\"", _f.Phone.Screen());
            _f.Do("longtap numbers_delete");
            Assert.Contains("NumberLabel\n", _f.Phone.Screen().Replace("NumberLabel \"\"", "NumberLabel"));
            // After the 011 prefix, 44 becomes the dial code and the rest becomes the number.
            Type("011447700900123");
            screen = _f.WaitForScreen("DialCodeLabel \"44\"");
            Assert.Contains("NumberLabel \"7700900123\"", screen);
            _f.Do("tap SelectCountryButton");
            _f.WaitForScreen("lstCountries");
            _f.Do("row lstCountries 0");
            Assert.Contains("DialCodeLabel \"61\"", _f.WaitForScreen("SelectCountryButton"));

            // With LastDialedNumber set and the field empty, the dial button fills in that number
            // instead of calling, and the dial code goes back to 1.
            _f.Phone.Run(() => StateHub.Instance.CallHub.LastDialedNumber = Number);
            _f.Do("longtap numbers_delete");
            _f.Do("tap DialButton");
            Assert.Contains("NumberLabel \"(201) 555-0123\"", _f.WaitForScreen("DialCodeLabel \"1\""));
            _f.Do("tap ContactNameButton");
            _f.Do("dialog item 0");
            Assert.Contains("tag=phone \"+12015550123\"", _f.WaitForScreen("Contacts: new contact"));
            _f.Do("back");

            // Add to Existing Contact: a single pick over all contacts, the editor on it with the number, then its name.
            _f.Do("contact add \"Ann Lee\" +12015550111");
            _f.Do("longtap numbers_delete");
            Type("2015550129");
            // The filter's selection is saved before the single pick, and it must be unchanged
            // once the contact is saved.
            var filter = Helper.SavvyFilter.ItemSelection;
            _f.Do("tap ContactNameButton");
            _f.Do("dialog item 1");
            // A single pick shows no select-all button.
            Assert.DoesNotContain("#select_all_button", _f.WaitForScreen("Ann Lee"));
            _f.Do("tap Ann Lee");
            Assert.Contains("tag=phone \"+12015550129\"", _f.WaitForScreen("ContactsEditorActivity"));
            _f.Do("tap Save");
            _f.WaitForScreen("ContactNameButton \"Ann Lee\"");
            Assert.Equal(filter, Helper.SavvyFilter.ItemSelection);
        }

        [Fact]
        public void AnOutgoingCallIsAnsweredControlledAndEndedWithItsRecordAndCharge()
        {
            CallAndAnswer("2015550123");
            _f.Do("tap MuteButton");
            Assert.Contains("MuteButtonLabel \"unmute\"", _f.Phone.Screen());
            // Muting on the phone must reach the server's record of the call.
            Assert.True(LastServerCall().Muted);
            _f.Do("tap SourcesButton");
            Assert.Contains("image=calls_speaker_selected", _f.Phone.Screen());
            _f.Do("tap KeypadButton");
            _f.WaitForScreen("NumberField");
            _f.Do("tap keypad5");
            _f.WaitUntil(() => _f.Phone.Notes.Contains("[sound] dtmf_5 on VoiceCall"), "the key's tone");
            _f.Do("tap keypadPound");
            // The keypad digits reach the server in the order they were tapped.
            _f.WaitUntil(() => LastServerCall().Digits == "5#", "the server to get the digits");
            _f.Do("tap closeButton");
            _f.Do("tap HangupButton");
            var screen = _f.WaitForScreen("== EndCallActivity");
            Assert.Contains("CallStatusLabel \"Ended\"", screen);
            Assert.Contains("DurationLabel \"0:0", screen);
            // Read from Android's AudioManager: the speaker selected during the call must be off
            // afterwards.
            _f.WaitUntil(() => !((global::Android.Media.AudioManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.AudioService)).SpeakerphoneOn, "the speaker off for the next call");
            // The call ended within its first minute but is charged one minute, 200, leaving 20000
            // - 200 = 19800.
            Assert.Equal(200, LastServerCall().Charged);
            Assert.Equal(19800, _f.Server.FindUser(_f.Username).Balance);
            var record = _f.Phone.Run(() => StateHub.Instance.Database.QueryAsync<C3CallRecord>("select * from C3CallRecord order by Id desc limit 1").Result.Single());
            Assert.Equal(C3CallRecord.CallOutcome.OUT_CONNECTED, record.Outcome);
            Assert.Equal(Number, record.PhoneNumber);
            _f.Do("tap DismissButton");
        }

        [Fact]
        public async Task TheBalanceWarningsBeforeAndDuringACall()
        {
            // 100 units is less than one minute at 200, so talk time reads 0. Dialing shows No
            // Minutes Left and places no call.
            SetBalance(100);
            OpenDialPad();
            Type("2015550123");
            _f.WaitForScreen("TalkTimeLabel \"0 minute\"");
            _f.Do("tap DialButton");
            Assert.Contains("No Minutes Left", _f.WaitForScreen("== BalanceCheckActivity"));
            _f.Do("tap root_layout");
            _f.WaitUntil(() => _f.Phone.TopActivity is SavvyMainActivity, "the call screen to close");
            Assert.Empty(_f.Server.Calls.Where(c => c.Active));

            // 400 units is two minutes, so the warning reads 2 Minutes Left and Continue still
            // places the call.
            SetBalance(400);
            OpenDialPad();
            Type("2015550123");
            _f.Do("tap DialButton");
            Assert.Contains("2 Minutes Left", _f.WaitForScreen("== BalanceCheckActivity"));
            _f.Do("tap ContinueButton");
            _f.WaitForScreen("CallStatusLabel \"0:0");
            _f.Do("tap HangupButton");
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");

            // The server charges a minute at the answer and at each minute after; the app looks at
            // the balance once a minute, just before or just after that charge.
            SetBalance(600);
            OpenDialPad();
            Type("2015550123");
            _f.Do("tap DialButton");
            _f.WaitForScreen("CallStatusLabel \"0:0");
            // After this delay the app's once-a-minute check falls within the next wait. Three
            // minutes' funds must then show a minutes-left warning, whichever side of the server's
            // charge the check lands on.
            await Task.Delay(57000);
            Assert.Contains("Left", _f.WaitForScreen("== BalanceCheckActivity", 10000));
            // The call is ended through CallService because the warning screen is on top of the
            // call screen.
            _f.Phone.Run(() => StateHub.Instance.CallService.EndCall());
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");
            _f.Do("tap root_layout");
        }

        [Fact]
        public void ABusyNumberOffersCallAgainWhichCallsAgain()
        {
            // The server answers calls to this number as busy, so the end-of-call screen shows
            // Line is Busy at once.
            _f.Server.SetFarEnd("+12015550177", "busy");
            OpenDialPad();
            Type("2015550177");
            _f.WaitForScreen("$0.02/min");
            _f.Do("tap DialButton");
            var screen = _f.WaitForScreen("== EndCallActivity");
            Assert.Contains("CallStatusLabel \"Line is Busy\"", screen);
            var calls = _f.Server.Calls.Count;
            _f.Do("tap Call Again");
            // Call Again must place exactly one more call on the server.
            _f.WaitUntil(() => _f.Server.Calls.Count == calls + 1, "the second call");
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");
        }

        [Fact]
        public void AnAppToAppCallIsFreeAndUnlimited()
        {
            // Adding a user with this number makes the call app-to-app. It is shown as free and
            // unlimited, and the balance stays at 20000.
            _f.Server.AddUser("Bea", "+12015550166");
            OpenDialPad();
            Type("2015550166");
            var screen = _f.WaitForScreen("TalkTimeLabel \"Unlimited\"");
            Assert.Contains("CallingRateLabel \"Free\"", screen);
            _f.Do("tap DialButton");
            _f.WaitUntil(() => LastServerCall().A2A, "the app-to-app call");
            _f.WaitForScreen("== EndCallActivity");
            Assert.Equal(20000, _f.Server.FindUser(_f.Username).Balance);
            _f.Do("tap DismissButton");
        }

        [Fact]
        public void IncomingCallsAreAnsweredDeclinedOrMissed()
        {
            // The first call is answered and then ended by the server.
            _f.Server.PlaceIncomingCall(_f.Username, "+12015550188");
            var screen = _f.WaitForScreen("AnswerButton");
            Assert.Contains("DeclineButton", screen);
            _f.Do("tap AnswerButton");
            _f.WaitForScreen("CallStatusLabel \"0:0");
            _f.Server.Hangup();
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");

            // The second call is declined from the phone.
            _f.Server.PlaceIncomingCall(_f.Username, "+12015550188");
            _f.WaitForScreen("DeclineButton");
            _f.Do("tap DeclineButton");
            _f.WaitUntil(() => !LastServerCall().Active, "the declined call to end");
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");

            // The third call is left alone until it ends as missed, hence the longer wait.
            _f.Server.PlaceIncomingCall(_f.Username, "+12015550188");
            _f.WaitForScreen("== EndCallActivity", 10000);
            var outcomes = _f.Phone.Run(() => StateHub.Instance.Database.QueryAsync<C3CallRecord>("select * from C3CallRecord where PhoneNumber = ? order by Id desc limit 3", "12015550188").Result);
            // The records are newest first: missed, then the declined call as IN_RECEIVED, then
            // the answered call as IN_CONNECTED.
            Assert.Equal(new[] { C3CallRecord.CallOutcome.IN_MISSED, C3CallRecord.CallOutcome.IN_RECEIVED, C3CallRecord.CallOutcome.IN_CONNECTED }, outcomes.Select(r => r.Outcome));
            _f.Do("tap DismissButton");
        }

        [Fact]
        public void ATelLinkPlacesTheCallAndTheMainScreenFollows()
        {
            // Opening a tel: link goes straight to the outgoing call. When the far end hangs up,
            // the main screen is on top.
            _f.Do("open tel:+12015550123");
            _f.WaitForScreen("== OutgoingCallActivity");
            _f.WaitForScreen("CallStatusLabel \"0:0");
            _f.Server.Hangup();
            _f.WaitUntil(() => _f.Phone.TopActivity is SavvyMainActivity, "the main screen");
        }

        [Fact]
        public void TheNotificationsActionsReachTheCall()
        {
            _f.Server.PlaceIncomingCall(_f.Username, "+12015550199");
            // The incoming call's notification must offer Answer and Decline actions.
            Assert.Contains("actions: [Answer] [Decline]", _f.WaitForScreen("AnswerButton"));
            _f.Do("broadcast com.bridelin.savvy.action.Answer");
            _f.WaitForScreen("CallStatusLabel \"0:0");
            _f.Do("broadcast com.bridelin.savvy.action.Mute");
            _f.WaitUntil(() => LastServerCall().Muted, "mute");
            var speaker = _f.Phone.Run(() => StateHub.Instance.CallService.IsSpeakerOn());
            _f.Do("broadcast com.bridelin.savvy.action.Speaker");
            // The speaker broadcast must flip the speaker state read before it.
            Assert.NotEqual(speaker, _f.Phone.Run(() => StateHub.Instance.CallService.IsSpeakerOn()));
            _f.Do("broadcast com.bridelin.savvy.action.Hangup");
            _f.WaitForScreen("== EndCallActivity");
            _f.Do("tap DismissButton");
        }

        /// <summary>
        /// Blocks on the task's result. The last argument is always null here.
        /// </summary>
        int CanMakeCall(string number, int? rate, bool isA2A = false) =>
            _f.Phone.Run(() => StateHub.Instance.CallService.CanMakeCall(number, rate, isA2A, null)).Result;

        [Fact]
        public void CanMakeCallSaysWhetherToDialWarnOrGiveUp()
        {
            // The test pins which code each case returns. With 20000 units at rate 200 it is 0,
            // and for a number with no rate it is 2.
            Assert.Equal(0, CanMakeCall(Number, 200));
            Assert.Equal(2, CanMakeCall("99912345678", null));
            SetBalance(400);
            // At 400 with no rate passed the code is 4. At 199, under one minute at 200, it is 5.
            Assert.Equal(4, CanMakeCall(Number, null));
            SetBalance(199);
            Assert.Equal(5, CanMakeCall(Number, 200));
            // An app-to-app call returns 0 even at a balance of 199.
            Assert.Equal(0, CanMakeCall(Number, null, isA2A: true));
            _f.Server.SetFreeCall(_f.Username, true);
            // With the free first call on, even the number with no rate returns 0.
            Assert.Equal(0, CanMakeCall("99912345678", null));
            var settings = _f.Server.Settings;
            _f.Server.Stop();
            _f.WaitUntil(() => !EventHub.Instance.XmppConnected(), "the connection to drop");
            // With the server stopped and XMPP down the code is 1. The server is then restarted
            // for later tests.
            Assert.Equal(1, CanMakeCall(Number, 200));
            _f.Restart(settings);
            _f.WaitUntil(() => EventHub.Instance.XmppConnected(), "the connection to come back");
        }

        [Fact]
        public void HangingUpBeforeTheAnswerCancelsTheCall()
        {
            // The server leaves this number ringing, so hanging up happens before any answer.
            _f.Server.SetFarEnd("+12015550155", "noanswer");
            OpenDialPad();
            Type("2015550155");
            _f.WaitForScreen("$0.02/min");
            _f.Do("tap DialButton");
            _f.WaitForScreen("CallStatusLabel \"Ringing\"");
            _f.Do("tap HangupButton");
            _f.WaitForScreen("== EndCallActivity");
            var record = _f.Phone.Run(() => StateHub.Instance.Database.QueryAsync<C3CallRecord>("select * from C3CallRecord where PhoneNumber = ? order by Id desc limit 1", "12015550155").Result.Single());
            Assert.Equal(C3CallRecord.CallOutcome.OUT_CANCELLED, record.Outcome);
            // The call was never answered, so it is recorded as cancelled and the server charges
            // nothing.
            Assert.Equal(0, LastServerCall().Charged);
            _f.Do("tap DismissButton");
        }

        [Fact]
        public void DialingAPartialNumberPlacesNoCall()
        {
            var calls = _f.Server.Calls.Count;
            var crashes = _f.Phone.Crashes.Count;
            // The free call and a full balance mean nothing about funds can stop the dial. Only
            // the partial number itself is tested.
            _f.Server.SetFreeCall(_f.Username, true);
            SetBalance(20000);
            OpenDialPad();
            Type("#");
            _f.Do("tap DialButton");
            // The app may give up either by returning to the main screen or by showing a dialog,
            // and either is accepted.
            _f.WaitUntil(() => _f.Phone.TopActivity is SavvyMainActivity || _f.Phone.Screen().Contains("dialog:"), "the call screen to give up");
            if (_f.Phone.Screen().Contains("dialog:")) _f.Do("dialog OK");
            _f.Phone.WaitIdle(300);
            // No call may reach the server and the phone must record no new crash.
            Assert.Equal(calls, _f.Server.Calls.Count);
            Assert.Equal(crashes, _f.Phone.Crashes.Count);
        }
    }
}
