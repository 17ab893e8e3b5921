/*
 * Runs the calling side of the app as an Android service that is both started and bound: screens
 * start and bind it through Start and reach its methods through CallServiceBinder. An outgoing
 * call goes through CanMakeCall and then MakeCall, which adds the call to CallHub, writes its
 * record and hands it to the native voice client. Incoming calls and every later change arrive as
 * native states through EventHub and reach OnCallStateChange. That handler drives C3AudioManager
 * tones, marks and saves call records, updates the ongoing notification and raises the events the
 * call screens listen to. Notification buttons broadcast action intents that CallServiceReceiver
 * turns back into calls on this service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GenesisAndroid;

using Android.OS;
using Android.App;
using Android.Content;
using NLog;
using GenesisShared;
using Android.Graphics.Drawables;

namespace Savvy.Android
{
    /// <summary>
    /// Basically a binder between the service and the calling component.  
    /// This is how components of the application can talk to this long running service.
    /// </summary>
    public class CallServiceBinder : Binder
    {
        /// <summary>
        /// Constructor sets the instance on the service.
        /// </summary>
        /// <param name="service">Service.</param>
        public CallServiceBinder(CallService service)
        {
            this.Service = service;
        }

        public CallService Service { get; private set; }

        public bool IsBound { get; set; }
    }

    /// <summary>
    /// The long running service that places, answers and ends calls through the voice library,
    /// keeps their records, plays their tones and tells the call screens what happens.
    /// </summary>
    [Service]
    public class CallService : Service
    {
        private static readonly Logger _logger = LogManager.GetLogger("CallService");
        /// <summary>
        /// The only notification id used, so each ShowNotification replaces the previous
        /// notification and OnCallCleanUp cancels it.
        /// </summary>
        private const int NotificationId = 1;
        /// <summary>
        /// ActionPrefix and ReceiverCategory must match the literal actions and category in
        /// CallServiceReceiver's IntentFilter attribute and in OnReceive.
        /// </summary>
        private const string ActionPrefix = "com.bridelin.savvy.action.";
        private const string ReceiverCategory = "com.bridelin.savvy.category.CallService";
        /// <summary>Below this many minutes of talk time a call is dialed only after a warning.</summary>
        private const int LowTalkTimeMinutes = 2;

        private CallServiceBinder _binder;
        private CallServiceReceiver _receiver;
        /// <summary>
        /// Set by CanMakeCall and read by TalkTime and MakeCall, so the check must run before
        /// dialing if the call is to carry a rate.
        /// </summary>
        private int? _rateForNextCall;
        /// <summary>
        /// The free-call flag at dial or ring time; OnCallCleanUp logs it next to the flag as it
        /// stands after the call.
        /// </summary>
        private bool? _freeCallBefore;

        /// <summary>
        /// These events are raised from OnCallStateChange on the thread that delivered the state,
        /// so handlers that touch views must move to the main thread.
        /// </summary>
        public event Action<C3CallState> OutgoingCallContacting;
        public event Action<C3CallState> OutgoingCallRinging;
        public event Action<C3CallState> CallAnswered;
        public event Action<C3CallState> CallMissed;
        public event Action<C3CallState> CallEnded;
        public event Action<C3CallState> CallCleanedUp;
        public event Action<C3CallState> CallTimerElapsed;
        public event Action CallInterrupted;
        public event Action CallShouldResume;
        public event Action Reconnecting;
        public event Action Destroyed;

        #region Starting and binding

        /// <summary>
        /// Starts the service and binds to it; the connection reports when it is bound.
        /// </summary>
        public static CallServiceConnection Start(Context context, Action connected, Action disconnected)
        {
            // StartService keeps the service running after it is unbound; BindService with
            // AutoCreate creates it if needed and reports the binding through the connection,
            // which holds the two callbacks.
            var intent = new Intent(context, typeof(CallService));
            context.StartService(intent);
            var connection = new CallServiceConnection(connected, disconnected);
            context.BindService(intent, connection, Bind.AutoCreate);
            return connection;
        }

        public static void Stop(Context context, CallServiceConnection connection)
        {
            if (connection != null)
            {
                // Unbinds first; after StopService the service is destroyed once no other
                // component is bound to it.
                context.UnbindService(connection);
            }
            context.StopService(new Intent(context, typeof(CallService)));
        }

        public override void OnCreate()
        {
            base.OnCreate();
            _binder = new CallServiceBinder(this);
            // The filter has the same actions and category as the broadcasts from
            // ShowNotification, so this receiver, whose context is the service, handles them.
            var filter = new IntentFilter();
            foreach (var action in new[] { "Answer", "Decline", "Hangup", "Mute", "Speaker" })
            {
                filter.AddAction(ActionPrefix + action);
            }
            filter.AddCategory(ReceiverCategory);
            _receiver = new CallServiceReceiver();
            RegisterReceiver(_receiver, filter);
            // Subscribed here and removed in OnDestroy, so the hub stops calling the service once
            // it is destroyed.
            EventHub.Instance.CallStateChange += OnCallStateChange;
            EventHub.Instance.ConnectionLost += OnConnectionLost;
            _logger.Info("CallService created");
        }

        public override IBinder OnBind(Intent intent)
        {
            return _binder;
        }

        public override void OnDestroy()
        {
            EventHub.Instance.CallStateChange -= OnCallStateChange;
            EventHub.Instance.ConnectionLost -= OnConnectionLost;
            UnregisterReceiver(_receiver);
            // Listeners hear of the destruction only after the hub handlers and the receiver have
            // been removed.
            if (Destroyed != null)
            {
                Destroyed();
            }
            base.OnDestroy();
        }

        #endregion

        #region Opening the call screens

        /// <summary>
        /// Without a number opens the dial pad (in the given country, if any); with a number opens
        /// the in-call screen, which places the call.
        /// </summary>
        public static void StartCalling(Context context, string number = null, C3Country country = null, PhoneNumbers.PhoneNumber parsedNumber = null,
            int? rate = null, GenesisAndroid.C3Contact contact = null, string phoneType = null, bool isA2A = false, string blob = null)
        {
            // Precondition: context is an Activity, because its Application is read.
            var activity = context as Activity;
            var app = (SavvyApp)activity.Application;
            if (string.IsNullOrEmpty(number))
            {
                // The dial pad's parameters are registered for InCallActivity to read when it
                // starts; with a number, SetData stores the call details instead.
                app.RegisterActivityParameters(typeof(InCallActivity), new Dictionary<string, object> {
                    { "Fragment", InCallActivity.DialPadFragment }, { "InitCountry", country } });
            }
            else
            {
                InCallActivity.SetData(activity, typeof(InCallActivity), InCallActivity.InCallFragment, number, parsedNumber, rate, contact, phoneType, isA2A, blob);
            }
            context.StartActivity(new Intent(context, typeof(InCallActivity)));
        }

        #endregion

        #region Calls

        public bool FreeCallAvailable
        {
            // The hub's flag is nullable, and an unknown value counts as not available.
            get { return StateHub.Instance.FreeCallAvailable == true; }
        }

        /// <summary>
        /// The given call while it lasts, else the latest one; null when there is no call.
        /// </summary>
        public C3CallState GetCall(C3CallState call = null)
        {
            // Example: a screen holding a call that has left CallHub gets the latest call instead;
            // when there are no calls at all, it gets null.
            var latest = CallHub.Instance.GetLatestCall();
            if (call == null || latest == null)
            {
                return latest;
            }
            return CallHub.Instance.GetCall(call.RemoteJid, call.NativeCallId) ?? latest;
        }

        public bool IsCallAnswered()
        {
            var call = GetCall();
            return call != null && call.IsAnswered;
        }

        public bool IsSpeakerOn()
        {
            return Audio.SpeakerphoneOn;
        }

        public bool IsMuteOn()
        {
            var call = GetCall();
            return call != null && call.IsOnMute;
        }

        private global::Android.Media.AudioManager Audio
        {
            // Read from the system on every access rather than cached.
            get { return (global::Android.Media.AudioManager)GetSystemService(AudioService); }
        }

        /// <summary>
        /// 0 dial; 1 not connected; 2 no rate; 3 no account information; 4 low talk time (warn,
        /// then dial); 5 no talk time (warn, then close).
        /// </summary>
        public async Task<int> CanMakeCall(string dialNumber, int? rate, bool isA2A, string blob)
        {
            // Cleared first, so a failed check leaves no rate from an earlier number.
            _rateForNextCall = null;
            if (!EventHub.Instance.XmppConnected())
            {
                return 1;
            }
            // Passing true reads fresh account data, as TalkTime(call) does.
            var user = await StateHub.Instance.GetUserInfoAsync(true);
            if (user == null)
            {
                return 3;
            }
            // App-to-app calls and free calls skip the rate check, so _rateForNextCall stays null
            // for them.
            if (isA2A || user.FreeCallAvailable)
            {
                return 0;
            }
            if (rate == null || rate <= 0)
            {
                try
                {
                    // A missing rate is looked up in USD for the dialed number, and any failure of
                    // the lookup gives code 2.
                    rate = await new MagellanAPI().RateSearchAsync(dialNumber, "USD");
                }
                catch (Exception e)
                {
                    _logger.Info("CanMakeCall: no rate for {0}: {1}", dialNumber, e.Message);
                    return 2;
                }
            }
            _rateForNextCall = rate;
            // Integer division gives whole minutes. A balance of 500 at rate 150 gives 3 (code 0),
            // at rate 300 gives 1 (code 4) and at rate 600 gives 0 (code 5).
            var minutes = user.Balance / rate.Value;
            return minutes <= 0 ? 5 : minutes <= LowTalkTimeMinutes ? 4 : 0;
        }

        /// <summary>
        /// Whole minutes the balance buys at the rate; null for free (app-to-app) calls.
        /// </summary>
        public async Task<int?> TalkTime(string dialNumber, int? rate, bool isA2A, string blob)
        {
            if (isA2A)
            {
                return null;
            }
            var user = await StateHub.Instance.GetUserInfoAsync();
            // Falls back to the rate CanMakeCall found; a missing or non-positive rate gives null,
            // so there is never a division by zero.
            rate = rate ?? _rateForNextCall;
            if (user == null || rate == null || rate <= 0)
            {
                return null;
            }
            return user.Balance / rate.Value;
        }

        /// <summary>
        /// The call's talk time after reading the balance from the service again.
        /// </summary>
        public async Task<int?> TalkTime(C3CallState call)
        {
            await StateHub.Instance.GetUserInfoAsync(true);
            return call.TalkTime;
        }

        /// <summary>
        /// Places a call: its state joins the hub, its record is written, and the voice library
        /// dials it with a tracker id that becomes the call's UUID.
        /// </summary>
        public async void MakeCall(string dialNumber, string displayNumber, GenesisAndroid.C3Contact contact, bool isA2A, string blob)
        {
            var call = CallHub.Instance.AddCall(dialNumber, displayNumber, contact, isA2A, blob);
            // App-to-app calls carry no rate; other calls take the rate CanMakeCall stored.
            call.Rate = isA2A ? null : _rateForNextCall;
            call.UUID = Guid.NewGuid().ToString();
            CallHub.Instance.LastDialedNumber = dialNumber;
            _freeCallBefore = StateHub.Instance.FreeCallAvailable;
            // The record is written before dialing, so a call hung up while ringing has a record
            // to mark as cancelled.
            var a2aName = isA2A && contact == null ? await FindA2ANameAsync(dialNumber) : null;
            call.Record = await C3CallRecord.NewOutgoingCallAsync(dialNumber, contact, a2aName);
            call.RecordId = call.Record.Id;

            _logger.Info("MakeCall: {0} ({1})", call.RemoteJid, call.UUID);
            NativeVoiceClient.VoiceClientCallWithTrackerId(call.RemoteJid, call.UUID);
            // The call is outbound, so the notification reads as contacting and shows the hang-up,
            // mute and speaker buttons.
            ShowNotification(call);
        }

        /// <summary>
        /// The name the app user with this number goes by.
        /// </summary>
        private static async Task<string> FindA2ANameAsync(string dialNumber)
        {
            try
            {
                // Users are looked up by a hash of the number, not the number itself; a lookup
                // error or an unknown hash gives null, and the record then has no name.
                var hash = Helper.GenerateHashForNumber(dialNumber);
                var users = await new MagellanAPI().FindSavvyUsersAsync(new[] { hash });
                SavvyUser user;
                return users.TryGetValue(hash, out user) ? user.Name : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void AnswerCall()
        {
            var call = GetCall();
            // Only an unanswered incoming call can be answered; in any other case nothing happens.
            if (call == null || call.Outbound || call.IsAnswered)
            {
                return;
            }
            // Audio switches to the voice-call session, which stops the ringtone, before the
            // library accepts the call.
            C3AudioManager.Instance.StartCall();
            NativeVoiceClient.VoiceClientAcceptCall(call.NativeCallId);
        }

        public void DeclineCall()
        {
            var call = GetCall();
            if (call == null || call.Outbound || call.IsAnswered)
            {
                return;
            }
            // Remembered so that OnCallEnding marks the record as neither missed nor connected and
            // raises no CallMissed.
            _declined.Add(call);
            NativeVoiceClient.VoiceClientDeclineCall(call.NativeCallId, true);
        }

        private readonly HashSet<C3CallState> _declined = new HashSet<C3CallState>();

        /// <summary>
        /// Ends the current call; false when there was none to end.
        /// </summary>
        public Task<bool> EndCall()
        {
            var call = GetCall();
            if (call == null || call.IsEnded)
            {
                // The tasks come back already completed, since nothing here awaits.
                return Task.FromResult(false);
            }
            // An outgoing call hung up before it is answered is noted as cancelled, so
            // OnCallEnding marks its record as cancelled.
            if (call.Outbound && !call.IsAnswered)
            {
                call.NativeCause = "NORMAL_CLEARING";
                _cancelled.Add(call);
            }
            NativeVoiceClient.VoiceClientEndCall(call.NativeCallId);
            return Task.FromResult(true);
        }

        private readonly HashSet<C3CallState> _cancelled = new HashSet<C3CallState>();

        public bool ToggleMute()
        {
            var call = GetCall();
            if (call == null)
            {
                return false;
            }
            // The stored flag is flipped first and the new value is sent, so the call and the
            // library agree; with no call, nothing changes and false is returned.
            call.IsOnMute = !call.IsOnMute;
            NativeVoiceClient.VoiceClientMuteCall(call.NativeCallId, call.IsOnMute);
            return call.IsOnMute;
        }

        public bool ToggleSpeaker()
        {
            // The result is the speaker state AudioManager reports after the change, and the same
            // value is stored on the call.
            var on = C3AudioManager.Instance.EnableSpeaker(!IsSpeakerOn());
            var call = GetCall();
            if (call != null)
            {
                call.IsOnSpeaker = on;
            }
            return on;
        }

        #endregion

        #region Call states from the voice library

        /// <summary>
        /// On the voice library's thread: turns the native states into the call events, tones and
        /// record updates.
        /// </summary>
        private void OnCallStateChange(C3CallState call)
        {
            // Each native state leads to one step, and states not listed here are ignored.
            switch (call.NativeState)
            {
                case (int)NativeVoiceClient.CallState.STATE_SENTINITIATE:
                    Raise(OutgoingCallContacting, call);
                    break;
                case (int)NativeVoiceClient.CallState.STATE_RECEIVEDINITIATE_ACK:
                    C3AudioManager.Instance.StartRingbackTone(call.IsA2A);
                    Raise(OutgoingCallRinging, call);
                    break;
                case (int)NativeVoiceClient.CallState.STATE_RECEIVEDINITIATE:
                    OnIncomingCall(call);
                    break;
                case (int)NativeVoiceClient.CallState.STATE_INPROGRESS:
                    // INPROGRESS can be reported more than once; only the first report switches
                    // audio, marks the record answered, starts timer events, updates the
                    // notification and raises CallAnswered.
                    if (call.PreviousNativeState != (int)NativeVoiceClient.CallState.STATE_INPROGRESS)
                    {
                        C3AudioManager.Instance.StartCall();
                        call.Record.CallAnswered();
                        call.TimerElapsed += OnTimerElapsed;
                        ShowNotification(call);
                        Raise(CallAnswered, call);
                    }
                    break;
                // Every busy, reject or terminate state, sent or received, ends the call; cleanup
                // waits for DEINIT.
                case (int)NativeVoiceClient.CallState.STATE_SENTBUSY:
                case (int)NativeVoiceClient.CallState.STATE_SENTREJECT:
                case (int)NativeVoiceClient.CallState.STATE_RECEIVEDBUSY:
                case (int)NativeVoiceClient.CallState.STATE_RECEIVEDREJECT:
                case (int)NativeVoiceClient.CallState.STATE_SENTTERMINATE:
                case (int)NativeVoiceClient.CallState.STATE_RECEIVEDTERMINATE:
                    OnCallEnding(call);
                    break;
                case (int)NativeVoiceClient.CallState.STATE_DEINIT:
                    OnCallCleanUp(call);
                    break;
            }
        }

        private async void OnIncomingCall(C3CallState call)
        {
            // An incoming call starts ringing, shows its notification and opens the in-call screen
            // on the main thread; the NewTask flag is needed because a service has no activity
            // task to start the screen in.
            _freeCallBefore = StateHub.Instance.FreeCallAvailable;
            C3AudioManager.Instance.StartRingtone(call.IsA2A);
            ShowNotification(call);
            new Handler(Looper.MainLooper).Post(() => {
                InCallActivity.SetData(null, typeof(InCallActivity), InCallActivity.InCallFragment, null, null, null, null, null, call.IsA2A, call.Blob);
                StartActivity(new Intent(this, typeof(InCallActivity)).AddFlags(ActivityFlags.NewTask));
            });
            await call.Record.NewIncomingCallAsync(call);
            // RecordId is set only after the record has been written.
            call.RecordId = call.Record.Id;
        }

        private void OnTimerElapsed(C3CallState call)
        {
            Raise(CallTimerElapsed, call);
        }

        /// <summary>
        /// The call has ended: its record says how (connected, cancelled, missed) and for how long.
        /// </summary>
        private void OnCallEnding(C3CallState call)
        {
            // Timer events are detached first, so no CallTimerElapsed follows CallEnded.
            call.TimerElapsed -= OnTimerElapsed;
            C3AudioManager.Instance.StopPlay(false);
            // A call counts as answered when its state just before ending was INPROGRESS. Example:
            // an incoming call that rang and then terminated, and is not in _declined, is marked
            // missed; an outgoing unanswered call not in _cancelled gets no mark.
            bool answered = call.PreviousNativeState == (int)NativeVoiceClient.CallState.STATE_INPROGRESS;
            if (call.Outbound)
            {
                if (answered)
                {
                    call.Record.MarkAsOutgoingConnected();
                }
                else if (_cancelled.Remove(call))
                {
                    call.Record.MarkAsOutgoingCanceled();
                }
            }
            else if (answered)
            {
                call.Record.MarkAsIncomingConnected();
            }
            else if (!_declined.Remove(call))
            {
                call.Record.MarkAsIncomingMissed();
                Raise(CallMissed, call);
            }
            // The record is saved before anyone hears that the call ended.
            if (call.Record.Id != 0)
            {
                // Wait blocks the calling thread until the save is done; a record whose Id is
                // still 0 is not saved.
                call.Record.UpdateAsync().Wait();
            }
            Raise(CallEnded, call);
        }

        private void OnCallCleanUp(C3CallState call)
        {
            // On DEINIT the call leaves the hub, the speaker goes off and the end tone plays; that
            // tone ends the audio session when it finishes.
            CallHub.Instance.RemoveCall(call);
            C3AudioManager.Instance.EnableSpeaker(false);
            C3AudioManager.Instance.PlayCallEndedSound();
            ((NotificationManager)GetSystemService(NotificationService)).Cancel(NotificationId);
            Raise(CallCleanedUp, call);
            // After a fresh account read on the main thread, the free-call flag from before and
            // after the call is logged to analytics, but only when account data came back.
            new Handler(Looper.MainLooper).Post(async () => {
                var user = await StateHub.Instance.GetUserInfoAsync(true);
                if (user != null)
                {
                    GoogleAnalyticsHelper.LogFreeCall(_freeCallBefore, StateHub.Instance.FreeCallAvailable);
                }
            });
        }

        private void OnConnectionLost()
        {
            if (Reconnecting != null)
            {
                Reconnecting();
            }
        }

        /// <summary>
        /// A null handler means there are no subscribers; the handler is passed in as a parameter,
        /// so an unsubscribe between the test and the call can't make it null.
        /// </summary>
        private static void Raise(Action<C3CallState> handler, C3CallState call)
        {
            if (handler != null)
            {
                handler(call);
            }
        }

        /// <summary>
        /// The ongoing call's notification, with the actions that reach CallServiceReceiver.
        /// </summary>
        private void ShowNotification(C3CallState call)
        {
            var builder = new Notification.Builder(this)
                .SetContentTitle(call.Title)
                .SetContentText(call.IsAnswered ? StringExtension.T("Answered", "Answered") : call.Outbound ? StringExtension.T("Contacting", "contacting") : StringExtension.T("Ringing", "Ringing"))
                .SetSmallIcon(Resource.Drawable.Icon)
                .SetOngoing(true);
            // Example: an incoming, unanswered call gets Answer and Decline; outbound or answered
            // calls get Hangup, Mute and Speaker.
            var actions = call.Outbound || call.IsAnswered ? new[] { "Hangup", "Mute", "Speaker" } : new[] { "Answer", "Decline" };
            foreach (var action in actions)
            {
                var intent = new Intent(ActionPrefix + action).AddCategory(ReceiverCategory);
                // The action name is also the button label, with no icon (0); all intents share
                // request code 0 but differ in action, so each is a separate PendingIntent.
                builder.AddAction(0, action, PendingIntent.GetBroadcast(this, 0, intent, PendingIntentFlags.UpdateCurrent));
            }
            ((NotificationManager)GetSystemService(NotificationService)).Notify(NotificationId, builder.Build());
        }

        #endregion
    }

    [BroadcastReceiver]
    [IntentFilter(new[] { "com.bridelin.savvy.action.Answer", "com.bridelin.savvy.action.Decline", "com.bridelin.savvy.action.Hangup", "com.bridelin.savvy.action.Mute", "com.bridelin.savvy.action.Speaker" }, Categories = new[] { "com.bridelin.savvy.category.CallService" })]
    public class CallServiceReceiver : BroadcastReceiver
    {
        private static readonly Logger _logger = LogManager.GetLogger(typeof(CallServiceReceiver).Name);

        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            _logger.Info("Received intent: {0}", action);

            // The manifest registration passes some other context, and such broadcasts are
            // ignored; only the instance registered in OnCreate has the service as its context.
            var callService = context as CallService;
            if (callService != null)
            {
                // These literals must stay equal to ActionPrefix followed by the action names used
                // in CallService.
                if ("com.bridelin.savvy.action.Answer".Equals(action))
                {
                    callService.AnswerCall();
                }
                else if ("com.bridelin.savvy.action.Decline".Equals(action))
                {
                    callService.DeclineCall();
                }
                else if ("com.bridelin.savvy.action.Hangup".Equals(action))
                {
                    // The Task that EndCall returns is ignored here.
                    callService.EndCall();
                }
                else if ("com.bridelin.savvy.action.Mute".Equals(action))
                {
                    callService.ToggleMute();
                }
                else if ("com.bridelin.savvy.action.Speaker".Equals(action))
                {
                    callService.ToggleSpeaker();
                }
            }
        }
    }
}
