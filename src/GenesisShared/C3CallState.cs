using System;
using System.Threading;
using System.Timers;

using GenesisAndroid;

namespace GenesisShared
{
    /// <summary>
    /// Tracks one call: maps each native state change to a display State, runs a one-second timer
    /// while the call is answered, and maps NativeCause to Cause, Warning and TryAgain.
    /// </summary>
    public class C3CallState
    {
        private static NLog.Logger _logger = NLog.LogManager.GetLogger ("C3CallState");
        public event Action<C3CallState> TimerElapsed = delegate { };

        private MagellanAPI _api;

        private int _nativeState;
        private string _nativeCause;

        private System.Timers.Timer _timer;
        private Object _timerLock;
        private DateTime _timerStartedOn;
        #region properties
        public string PhoneNumber { get; set; }
        public string RemoteJid { get; set; }

        /// <summary>
        /// Native state is the voice library's call state, a value of NativeVoiceClient.CallState
        /// </summary>
        /// <value>int NativeState</value>
        public int NativeState {
            get {
                return _nativeState;
            }
            set {
                // PreviousNativeState is always written before the new value, so the branches
                // below can tell a transition into STATE_INPROGRESS from a repeat of it.
                this.PreviousNativeState = _nativeState;
                this._nativeState = value;
                switch ((NativeVoiceClient.CallState)_nativeState) {
                case NativeVoiceClient.CallState.STATE_SENTINITIATE:
                    this.State = "Contacting".T("contacting");
                    // Only the two initiate states set direction; a received initiate marks the
                    // call as incoming, which stops the per-minute keep-alive in OnTimerElapsed.
                    this.Outbound = true;
                    break;
                case NativeVoiceClient.CallState.STATE_RECEIVEDINITIATE:
                    this.State = "Ringing".T("Ringing");
                    this.Outbound = false;
                    break;
                case NativeVoiceClient.CallState.STATE_RECEIVEDINITIATE_ACK:
                    this.State = "Ringing".T("Ringing");
                    break;
                case NativeVoiceClient.CallState.STATE_INPROGRESS:
                    this.State = "Answered".T("Answered");

                    // A repeated STATE_INPROGRESS must not restart the timer, which would reset
                    // _timerStartedOn and send an extra keep-alive.
                    if (this.PreviousNativeState != (int)NativeVoiceClient.CallState.STATE_INPROGRESS)
                    {
                        this.StartTimer();
                    }
                    break;

                case NativeVoiceClient.CallState.STATE_SENTBUSY:
                case NativeVoiceClient.CallState.STATE_RECEIVEDBUSY:
                case NativeVoiceClient.CallState.STATE_SENTTERMINATE:
                case NativeVoiceClient.CallState.STATE_RECEIVEDTERMINATE:

                    // Only a call that was answered (its timer was started) counts as Ended and has
                    // its timer stopped, also when a second end state follows; ending a call never
                    // answered is reported as No Answer.
                    if (_timerStartedOn != default(DateTime))
                    {
                        this.State = "Ended".T("Ended");
                        // A cause already set is kept, so a specific reason such as USER_BUSY is
                        // not overwritten by the default.
                        if (string.IsNullOrEmpty(this.NativeCause))
                        {
                            this.NativeCause = "NORMAL_CLEARING";
                        }
                        this.StopTimer();
                    }
                    else
                    {
                        this.State = "No Answer".T("NoAnswer");
                        if (string.IsNullOrEmpty(this.NativeCause))
                        {
                            this.NativeCause = "No Answer";
                        }
                    }
                    break;

                // These states leave State and the cause unchanged; STATE_DEINIT ends the call,
                // so its timer stops.
                case NativeVoiceClient.CallState.STATE_RECEIVEDREJECT:
                case NativeVoiceClient.CallState.STATE_SENTREDIRECT:
                    break;
                case NativeVoiceClient.CallState.STATE_DEINIT:
                    this.StopTimer();
                    break;
                default:
                    break;
                }
            }
        }
        public string State { get; private set; }

        public bool Outbound { get; private set; }

        /// <summary>
        /// Is the unique per-app reference identifier used to identify the nua_handle_t that 
        /// describes the specific C3CallState
        /// </summary>
        /// <value>unsigned int nativeCallId</value>
        public uint NativeCallId { get; set; } // unique number (or unsigned int or something)

        public int PreviousNativeState { get; set; }

        public bool IsOnHold { get; set; }
        public bool IsOnMute { get; set; }

        public C3CallRecord Record { get; set; }
        public int RecordId { get; set; }

        public bool IsA2A { get; set; }
        public string Blob { get; set; }

        public string UUID  { get; set; }
        #endregion

        #region Timer
        private void StartTimer()
        {
            _logger.Debug ("StartTimer: entered method");
            // Guard against a second timer: StartTimer, StopTimer and each tick all take
            // _timerLock.
            lock (_timerLock) {
                _logger.Debug ("StartTimer: entered lock");
                if (_timer == null)
                {
                    _timer = new System.Timers.Timer(1000);
                    _timer.Elapsed += OnTimerElapsed;
                    _timer.Start ();
                    // Backdating by half a second makes the first tick report about 1.5 s (shown
                    // 0:01) and puts every tick between whole seconds, so timer jitter neither
                    // repeats nor skips a second; it keeps the minute keep-alive off the first tick.
                    _timerStartedOn = DateTime.Now.AddSeconds(-0.5);

                    _logger.Debug ("Sending keepalive for call to {0} right after it's answered.", this.UUID);
                    // One keep-alive is sent as soon as the call is answered, before the first
                    // tick.
                    this.KeepAlive();

                    _logger.Debug ("StartTimer: started: _timerStartedOn={0}", _timerStartedOn);
                }
            }
        }
        private void StopTimer() {
            _logger.Debug ("StopTimer: entered method");
            lock (_timerLock) {
                _logger.Debug ("StopTimer: entered lock");
                if (_timer != null) {
                    _timer.Stop ();
                    // The handler is detached before disposal so a tick already queued does not
                    // run against a cleared timer.
                    _timer.Elapsed -= OnTimerElapsed;
                    _timer.Close();
                    _timer.Dispose();
                    _timer = null;

                    _logger.Debug ("StopTimer: stopped");
                }
            }
        }
        private void OnTimerElapsed(object source, ElapsedEventArgs e)
        {
            _logger.Debug ("OnTimerElapsed: entered method");
            lock (_timerLock) {
                DateTime currentTime = DateTime.Now;
                // Duration is wall-clock time since answer, so a late tick does not lose seconds.
                // For example, started 10:00:00, tick at 10:01:00.2 gives 00:01:00.2.
                this.Duration = currentTime - _timerStartedOn;

                _logger.Debug ("OnTimerElapsed: entered lock: _timerStartedOn={0}, currentTime={1}, Duration={2}, Duration.TotalSeconds={3}, Duration.ToCompactString={4}",
                    _timerStartedOn, currentTime, this.Duration, this.Duration.TotalSeconds, this.Duration.ToCompactString ());

                // Seconds rolls over to 0 once a minute (60 s, 120 s, and so on), so an outbound
                // call sends a keep-alive every minute, on the one tick whose Seconds is 0.
                if (this.Duration.Seconds == 0 && this.Outbound == true)
                {
                    _logger.Debug ("Sending keepalive for call to {0} every minute at {1}.", this.UUID, this.Duration);
                    KeepAlive();
                }

                // Subscribers run on the timer thread while the lock is held, so a handler must
                // not wait on another call to this object.
                this.TimerElapsed(this);
            }
        }
        #endregion

        #region Calculation properties
        private string _title = string.Empty;
        public int? Rate { get; set; }
        public TimeSpan Duration { get; set; }

        public GenesisAndroid.C3Contact Contact { get; set; }
        public string DisplayNumber { get; set; }

        /// <summary>
        /// Parsed phone number when calling local PhoneNumbersLib
        /// </summary>
        /// <value>The parsed number.</value>
        public PhoneNumbers.PhoneNumber ParsedNumber { get; set; }

        /// <summary>
        /// The contact's phone number type.  Only used when this C3CallState is for an outgoing call
        /// made by the user...this field is NOT used for incoming calls
        /// </summary>
        /// <value>The type of the phone number.</value>
        public string PhoneType { get; set; }

        /// <summary>
        /// remaining talk time
        /// </summary>
        /// <value>The talk time.</value>
        public int? TalkTime
        {
            get { 
                // Whole minutes of balance at this rate, rounded down. For example, balance 250 at
                // rate 60 gives 4. It is null when there is no rate or the rate is 0 or less,
                // which avoids dividing by zero.
                return this.Rate.HasValue && this.Rate > 0 ? StateHub.Instance.CurrentUser.Balance / this.Rate.Value : (int?) null;
            }
        }

        public bool IsOnSpeaker { get; set; }
        #endregion

        #region pseudo calculation properties
        /// <summary>
        /// Phone is ringing or answered or something (or anything else?)
        /// </summary>
        /// <value><c>true</c> if is answered; otherwise, <c>false</c>.</value>
        public bool IsAnswered
        {
            get 
            {
                return this.NativeState == (int)NativeVoiceClient.CallState.STATE_INPROGRESS;
            }
        }

        /// <summary>
        /// Native cause is only good when NativeState is STATE_DEINIT, so after it's cleared via _nua_handle, etc,
        /// i.e. when the call is completely ended.
        /// </summary>
        /// <value>The native cause.</value>
        public string NativeCause
        {
            get 
            { 
                return _nativeCause;
            }
            set 
            {
                _nativeCause = value;

                // Each set starts from Warning true and TryAgain false, and only the matching
                // branch overrides them.
                this.Warning = true;
                this.TryAgain = false;
                if (_nativeCause == "Normal Clearing" || 
                    _nativeCause == "NORMAL_CLEARING") {
                    this.Cause = "Ended".T("Ended");
                    this.Warning = false;
                } else if (_nativeCause == "No Answer") {
                    this.Cause = "No Answer".T("NoAnswer");
                    this.TryAgain = true;
                } else if (_nativeCause == "USER_BUSY") {
                    this.Cause = "Line is Busy".T("LineIsBusy");
                    this.TryAgain = true;
                } else if (_nativeCause == "CALL_REJECTED") {
                    this.Cause = "Call Rejected".T("CallRejected");
                    this.TryAgain = true;
                } else if (_nativeCause == "Low Balance") {
                    this.Cause = "No Minutes Left!".T("NoMinutesLeft");
                } else if (_nativeCause == "INVALID_NUMBER_FORMAT") {
                    this.Cause = "Invalid Number Format".T("InvalidNumberFormat");
                } else if (_nativeCause == "UNALLOCATED_NUMBER") {
                    this.Cause = "Unallocated Number".T("UnallocatedNumber");
                } else if (_nativeCause == "NO_ROUTE_DESTINATION") {
                    this.Cause = "No Route".T("NoRoute");
                } else {
                    this.Cause = "Error".T("Error");
                    this.TryAgain = true;
                }
            }
        }
        /// <summary>
        /// This is like the State, but for when the call has ended and NativeState is STATE_DEINIT.  Cause is mapped
        /// from NativeCause.
        /// </summary>
        /// <value>The cause.</value>
        public string Cause { get; private set; }

        public bool Warning { get; private set; }

        public bool TryAgain { get; private set; }

        public string Title 
        {
            get
            {
                // A contact name, when present, always replaces the stored title, including one
                // set through the setter.
                if (Contact != null) {
                    _title = Contact.GetName ();
                }
                if (string.IsNullOrEmpty (_title)) {
                    _title = (!string.IsNullOrEmpty (this.DisplayNumber) ? this.DisplayNumber : this.PhoneNumber);
                }
                if (string.IsNullOrEmpty (_title)) {
                    // The last fallback is "Unknown", with the localized app name appended for
                    // app-to-app calls; Trim drops the trailing space left when nothing is
                    // appended.
                    _title = string.Format ("Unknown {0}".T("UnknownSomeone"), (this.IsA2A) ? "Savvy".T("Savvy") : string.Empty).Trim ();
                }
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Only makes sense when this.NativeState is STATE_DEINIT...
        /// </summary>
        /// <value>The status is eq.</value>
        public bool IsEnded
        {
            get
            {
                return this.NativeState == (int)NativeVoiceClient.CallState.STATE_DEINIT;
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Used for calls reported by the native layer. The chained constructor gets a null phone
        /// number with isA2A true, so it takes the A2A JID branch; RemoteJid is then replaced with
        /// the given value.
        /// </summary>
        public C3CallState(string remoteJid, int nativeState, uint nativeCallId) : this(null,null,null,true,null)
        {
            this.RemoteJid = remoteJid;
            // This goes through the NativeState setter, so an initial STATE_INPROGRESS starts the timer
            // straight away.
            this.NativeState = nativeState;
            this.NativeCallId = nativeCallId;
        }

        public C3CallState(string phoneNumber, string displayNumber, GenesisAndroid.C3Contact contact, bool isA2A, string blob)
        {
            _api = new MagellanAPI();

            _timerLock = new Object ();
            this.PhoneNumber = phoneNumber;
            this.IsA2A = isA2A;
            this.Blob = blob;
            this.Outbound = true;

            if (!this.IsA2A) {
                this.RemoteJid = string.Format ("{0}{1}@pstn.bridelin.io/1", (!phoneNumber.StartsWith ("+") ? "+" : string.Empty), phoneNumber);
            } else {
                this.RemoteJid = string.Format ("{0}@a2a.bridelin.io/1", this.Blob);
            }

            // The backing field is set directly, which skips the state switch and the timer logic.
            this._nativeState = (int)NativeVoiceClient.CallState.STATE_INIT;
            this.PreviousNativeState = this._nativeState;
            this.State = string.Empty;

            this.NativeCallId = 0;
            this.IsOnHold = false;
            this.IsOnMute = false;

            this.UUID = string.Empty;
            this.Record = new C3CallRecord ();
            this.RecordId = 0;
            this.Rate = null;
            this.Contact = contact;
            this.DisplayNumber = displayNumber;
            this.IsOnSpeaker = false;

            this._nativeCause = null;
            this.Cause = "Ended".T("Ended");
            this.Warning = false;
            this.TryAgain = false;

        }
        #endregion

        private void KeepAlive()
        {
            _api.KeepAlive (this.UUID);
        }
    }
}
