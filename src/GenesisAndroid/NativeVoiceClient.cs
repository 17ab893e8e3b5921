/*
 * Bridges managed code to the native voice library through P/Invoke. Outgoing requests go straight
 * to the exported functions, and the library reports back by invoking the static OnSignal handlers
 * that Init registers. The handlers log each event, and those for call state, audio playout, XMPP
 * state and incoming messages forward it to EventHub.Instance. The last XMPP session state
 * reported by the library is cached in a static field, so IsKnownToBeConnected answers from that
 * cache without asking the library, and a socket close resets it. Login derives the STUN, TURN and
 * XMPP endpoints from one server address.
 */
using System;
using System.Net;
using Android.Runtime;
using GenesisShared;
using NLog;
using System.Runtime.InteropServices;

namespace GenesisAndroid
{
    class NativeVoiceClient
    {
        private static Logger logger = LogManager.GetLogger("NativeVoiceClient");

        /// <summary>
        /// Each import binds to an export of the same name in libvoiceclient.so. The library is
        /// loaded on first use, so if it is missing the failure appears as an exception on that
        /// first call, not at startup.
        /// </summary>
        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientAcceptCall(uint callId);

        /// <summary>
        /// Strings marked LPStr are handed to the library as null-terminated 8-bit character
        /// buffers that the marshaller builds for the duration of the call.
        /// </summary>
        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientCall(
            [MarshalAs(UnmanagedType.LPStr)]string remoteJid);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientCallWithTrackerId(
            [MarshalAs(UnmanagedType.LPStr)]string remoteJid, 
            [MarshalAs(UnmanagedType.LPStr)] string trackerId);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientMuteCall(uint callId, Boolean mute);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientHoldCall(uint callId, Boolean hold);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientDeclineCall(uint callId, Boolean busy);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientEndCall(uint callId);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientPing();

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientSendDTMF(uint callId, int e);

        /// <summary>
        /// The nine callbacks are passed by position, so their order here must match the native
        /// parameter order. A mismatch would send one event to another event's handler.
        /// </summary>
        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientInit(
            OnSignalCallStateChangeDelegate cbCallStateChange,
            OnSignalAudioPlayoutDelegate cbAudioPlayout,
            OnSignalCallErrorDelegate cbCallError,
            OnSignalXmppErrorDelegate cbXmppError,
            OnSignalXmppSocketCloseDelegate cbXmppSocketClose,
            OnSignalXmppStateChangeDelegate cbXmppStateChange,
            OnSignalStatsUpdateDelegate cbStatsUpdate,
            OnSignalCallTrackerIdDelegate cbCallTrackerId,
            OnSignalXmppMessageDelegate cbXmppMessage);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientReplaceTurn([MarshalAs(UnmanagedType.LPStr)]string turn);

        /// <summary>
        /// These arguments are also positional; Login below supplies every one of them.
        /// </summary>
        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientLogin(
            [MarshalAs(UnmanagedType.LPStr)]string username,
            [MarshalAs(UnmanagedType.LPStr)]string password,
            [MarshalAs(UnmanagedType.LPStr)]string stun,
            [MarshalAs(UnmanagedType.LPStr)]string turn,
            [MarshalAs(UnmanagedType.LPStr)]string turnUsername,
            [MarshalAs(UnmanagedType.LPStr)]string turnPassword,
            [MarshalAs(UnmanagedType.LPStr)]string xmppHost,
            int xmppPort,
            int portAllocatorFilter,
            bool useRandomResource);

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientLogout();

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientRelease();

        [DllImport("libvoiceclient.so")]
        public static extern void VoiceClientSendMessage([MarshalAs(UnmanagedType.LPStr)]string remoteJid, int state, [MarshalAs(UnmanagedType.LPStr)]string message);

        public delegate void OnXmppStateChangeDelegate(int state);
        public delegate void OnCallStateChangeDelegate(
			int state,
			[MarshalAs(UnmanagedType.LPStr)]string remoteJid,
			uint callId);
        public delegate void OnXmppMessageDelegate(
			[MarshalAs(UnmanagedType.LPStr)]string remoteJid,
			int state,
			[MarshalAs(UnmanagedType.LPStr)]  string message);

		/// <summary>
		/// Values start at zero and rise by one, from NONE 0 to CLOSED 4. State ints from the
		/// library are compared against casts of these members, so this numbering has to agree with
		/// the library's.
		/// </summary>
		public enum SessionState
        {
            XMPP_STATE_NONE = 0x00,
            XMPP_STATE_START,
            XMPP_STATE_OPENING,
            XMPP_STATE_OPEN,
            XMPP_STATE_CLOSED
        };

        /// <summary>
        /// Call states arrive as raw ints and are forwarded to EventHub unconverted. These explicit
        /// values map each number to a state, from STATE_INIT 0x00 to STATE_DEINIT 0x12.
        /// </summary>
        public enum CallState 
        {
			STATE_INIT                  = 0x00,
			STATE_SENTINITIATE          = 0x01,
			STATE_RECEIVEDINITIATE      = 0x02,
			STATE_RECEIVEDINITIATE_ACK  = 0x03,
			STATE_SENTPRACCEPT          = 0x04,
			STATE_SENTACCEPT            = 0x05,
			STATE_RECEIVEDPRACCEPT      = 0x06,
			STATE_RECEIVEDACCEPT        = 0x07,
			STATE_SENTMODIFY            = 0x08,
			STATE_RECEIVEDMODIFY        = 0x09,
			STATE_SENTBUSY              = 0x0A,
			STATE_SENTREJECT            = 0x0B,
			STATE_RECEIVEDBUSY          = 0x0C,
			STATE_RECEIVEDREJECT        = 0x0D,
			STATE_SENTREDIRECT          = 0x0E,
			STATE_SENTTERMINATE         = 0x0F,
			STATE_RECEIVEDTERMINATE     = 0x10,
			STATE_INPROGRESS            = 0x11,
			STATE_DEINIT                = 0x12
		}

		/// <summary>
		/// Uses the same implicit numbering, from 0 to 5. The state int travels with XMPP messages
		/// in both directions, through VoiceClientSendMessage and OnSignalXmppMessage.
		/// </summary>
		public enum MessageState
        {
            XMPP_CHAT_NONE = 0x00,
            XMPP_CHAT_ACTIVE,
            XMPP_CHAT_COMPOSING,
            XMPP_CHAT_PAUSED,
            XMPP_CHAT_INACTIVE,
            XMPP_CHAT_GONE
        };

        /// <summary>
        /// Runs when the library invokes it after Init. State, peer and call id pass through
        /// unchanged, so subscribers receive the numeric CallState value, not the enum.
        /// </summary>
        public static void OnSignalCallStateChange(int state, 
            string remoteJid,
            uint callId)
        {
            logger.Trace("OnSignalCallStateChange: state={0}, remoteJid={1}, callId={2}",
				state,
				remoteJid,
				callId);
            
            EventHub.Instance.CallStateChanged(state, remoteJid, callId);
        }

        public static void OnSignalAudioPlayout()
        {
            logger.Trace("OnSignalAudioPlayout");
            EventHub.Instance.TriggerCallAudioPlayout();
        }

        /// <summary>
        /// Call errors, XMPP errors, stats updates and tracker ids are only written to the trace
        /// log; nothing else in this class reacts to them.
        /// </summary>
        public static void OnSignalCallError(int error, 
            uint callId)
        {
            logger.Trace("OnSignalCallError: error={0}, callId={1}", error, callId);
        }

        public static void OnSignalXmppError(int error)
        {
            logger.Trace("OnSignalXmppError: error={0}", error);
        }

        /// <summary>
        /// Clears the cached state without raising XmppStateChanged. IsKnownToBeConnected then
        /// returns false, but this handler does not notify EventHub subscribers of the close.
        /// </summary>
        public static void OnSignalXmppSocketClose(int state)
        {
            logger.Trace("OnSignalXmppSocketClose: state={0}", state);
            ResetXmppState();
        }

        public static void OnSignalXmppStateChange(int state)
        {
			logger.Trace("OnSignalXmppStateChange: state={0}", state);

            if(state == (int)SessionState.XMPP_STATE_OPEN) {
				logger.Trace("Login finished, you can make phone call now.");
			}

            // The cache is written before EventHub is notified, so a subscriber that calls
            // IsKnownToBeConnected during the notification already sees the new state.
            xmppState = state;
            EventHub.Instance.XmppStateChanged(state);
        }

        public static void OnSignalStatsUpdate(string stats)
        {
            logger.Trace("OnSignalStatsUpdate: stats={0}", stats);
        }

        public static void OnSignalCallTrackerId(uint callId, string callTrackerId)
        {
            logger.Trace("OnSignalCallTrackerId: callId={0}, callTrackerId={1}", callId, callTrackerId);
        }

        /// <summary>
        /// remoteJid, state and message are forwarded unchanged; state is a MessageState value
        /// carried as an int.
        /// </summary>
        public static void OnSignalXmppMessage(string remoteJid, int state, string message)
        {
            logger.Trace ("OnSignalXmppMessage: remoteJid={0}, state={1}, message={2}", remoteJid, state, message);
            EventHub.Instance.XmppMessageReceived(remoteJid, state, message);
        }

        /// <summary>
        /// These signatures describe the callbacks handed to VoiceClientInit. Each must match what
        /// the library invokes, and string parameters reach the handlers as managed strings.
        /// </summary>
        public delegate void OnSignalCallStateChangeDelegate(
				int state,
				string remoteJid,
				uint callId);

		public delegate void OnSignalAudioPlayoutDelegate();

        public delegate void OnSignalCallErrorDelegate(
			int error,
			uint callId);

        public delegate void OnSignalXmppErrorDelegate(int error);

        public delegate void OnSignalXmppSocketCloseDelegate(int state);

        public delegate void OnSignalXmppStateChangeDelegate(int state);

        public delegate void OnSignalStatsUpdateDelegate(
			[MarshalAs(UnmanagedType.LPStr)]string stats);

        public delegate void OnSignalCallTrackerIdDelegate(
			uint callId,
			[MarshalAs(UnmanagedType.LPStr)]string callTrackerId);

		public delegate void OnSignalXmppMessageDelegate(
			[MarshalAs(UnmanagedType.LPStr)]string remoteJid,
			int state,
			[MarshalAs(UnmanagedType.LPStr)]  string message);

        /// <summary>
        /// Registers the handlers; until this runs, no library event reaches this class. Passing
        /// the static fields, rather than method groups, hands the library the same delegate
        /// instances that those fields keep alive.
        /// </summary>
        public static void Init()
        {
            logger.Trace("VoiceClientInit");
            VoiceClientInit(
                _onCallStateChange,
                _onAudioPlayout,
                _onCallError,
                _onXmppError,
                _onXmppSocketClose,
                _onXmppStateChange,
                _onStatsUpdate,
                _onCallTrackerId,
                _onXmppMessage);
        }

        // The library calls these for the life of the process, so they are held in static fields
        // where the garbage collector cannot take them.
        static readonly OnSignalCallStateChangeDelegate _onCallStateChange = OnSignalCallStateChange;
        static readonly OnSignalAudioPlayoutDelegate _onAudioPlayout = OnSignalAudioPlayout;
        static readonly OnSignalCallErrorDelegate _onCallError = OnSignalCallError;
        static readonly OnSignalXmppErrorDelegate _onXmppError = OnSignalXmppError;
        static readonly OnSignalXmppSocketCloseDelegate _onXmppSocketClose = OnSignalXmppSocketClose;
        static readonly OnSignalXmppStateChangeDelegate _onXmppStateChange = OnSignalXmppStateChange;
        static readonly OnSignalStatsUpdateDelegate _onStatsUpdate = OnSignalStatsUpdate;
        static readonly OnSignalCallTrackerIdDelegate _onCallTrackerId = OnSignalCallTrackerId;
        static readonly OnSignalXmppMessageDelegate _onXmppMessage = OnSignalXmppMessage;
        
        /// <summary>
        /// serverAddress is dereferenced before the try block, so a null address throws to the
        /// caller. Failures of the native call itself are only logged.
        /// </summary>
        public static void Login(string username, string password, IPAddress serverAddress, bool useRandomResource = false)
        {
            string host = serverAddress.ToString();
            logger.Trace("VoiceClientLogin: Username={0}, Password=****, Host={1}", username, host);
            try {
                // VoiceClientLogin returns nothing, so success is seen only through later state
                // callbacks, such as XMPP_STATE_OPEN arriving in OnSignalXmppStateChange.
                VoiceClientLogin(username,
                                 password,
                                 "stun.l.google.com:19302",
                                 host + ":3478",
                                 "TURN_USERNAME",
                                 "TURN_PASSWORD",
                                 host,
                                 5222,
                                 0,
                                 useRandomResource);
            } catch (Exception e) {
                // Exceptions, such as a missing library, are logged and not rethrown, so the
                // caller cannot tell from this call that login failed to start.
                logger.Error("VoiceClientLogin exception: {0}", e);
            }
        }

        /// <summary>
        /// Unlike Login, this lets exceptions from the native call propagate. It also leaves the
        /// cached state alone; the cache changes only when the library reports a new state or a
        /// socket close.
        /// </summary>
        public static void Logout()
        {
            logger.Trace("VoiceClientLogout");
            VoiceClientLogout();
        }
        
        /// <summary>
        /// Holds the last state int reported by OnSignalXmppStateChange, including values outside
        /// SessionState. It starts at NONE.
        /// </summary>
        static int xmppState = (int)SessionState.XMPP_STATE_NONE;
        /// <summary>
        /// Returns true only when the last reported state was exactly OPEN. START, OPENING, CLOSED,
        /// NONE and any reset all give false.
        /// </summary>
        public static Boolean IsKnownToBeConnected()
        {
            return xmppState == (int)SessionState.XMPP_STATE_OPEN;
        }

        /// <summary>
        /// Also runs on socket close. Being public, callers can force the cache back to NONE as
        /// well.
        /// </summary>
        public static void ResetXmppState()
        {
            logger.Trace("ResetXmppState");
            xmppState = (int)SessionState.XMPP_STATE_NONE;
        }
    }
}
