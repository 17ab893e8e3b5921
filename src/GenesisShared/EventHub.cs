using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.OS;
using GenesisAndroid;
using Genesis.Shared.Portable;
using NLog;

namespace GenesisShared
{
	/// <summary>
	/// Where the voice library's signals meet the app: the chat connection (XMPP) and its state,
	/// the API messages it carries, call state changes, DTMF, push registration and messages,
	/// contacts events, reachability and the device's provisioning. Signals arrive on the library's
	/// thread; API replies and connection events are handed on on the UI thread.
	/// </summary>
	public class EventHub
	{
		private static Logger logger = LogManager.GetLogger ("EventHub");
		private static readonly EventHub _instance = new EventHub ();
		public static EventHub Instance { get { return _instance; } }

		private const string ApiDomainSuffix = "@api.bridelin.io";
		private const string CallServiceJid = "call@call.bridelin.io";
		private const int ReconnectDelayMillis = 2000;

		private readonly Handler _handler = new Handler (Looper.MainLooper);
		private bool _voiceClientReady;
		private bool _connecting;
		private bool _wasConnected;
		private bool _loggedInWithCredential;
		private IPAddress _serverAddress;

		private EventHub ()
		{
		}

		#region Events

		public event Action<Dictionary<string, object>> ApiResponse;
		public event Action<Dictionary<string, object>> ApiError;
		public event Action ConnectionLost;
		public event Action ConnectionRedirected;
		public event Action DeviceProvisioned;
		public event Action<int> XmppStateChange;
		public event Action<C3CallState> CallStateChange;
		public event Action<C3CallState> IncomingCall;
		public event Action<C3CallState> CallEnded;
		public event Action CallAudioPlayout;
		public event Action<string> PushNotificationsRegistered;
		public event Action<string> PushNotificationsFailedToRegister;
		public event Action<Dictionary<string, object>> PushNotificationReceived;
		public event Action ContactsFavoritesChanged;
		public event Action ContactsFinishedMatching;
		public event Action NativeAddressBookChanged;

		#endregion

		#region XMPP connection

		public void InitVoiceClient()
		{
			if (!_voiceClientReady) {
				NativeVoiceClient.Init ();
				_voiceClientReady = true;
			}
		}

		public bool XmppConnected()
		{
			return NativeVoiceClient.IsKnownToBeConnected ();
		}

		/// <summary>
		/// Logs in with the device's credential, or as a guest to provision the device when it has
		/// none. Does nothing while a login is under way or the right session is open.
		/// </summary>
		public void ConnectXmpp()
		{
			InitVoiceClient ();
			bool withCredential = StateHub.Instance.HasCredential;
			if (_connecting || (XmppConnected () && _loggedInWithCredential == withCredential)) {
				return;
			}
			if (XmppConnected ()) {
				// Leaving the guest session for the user's is not a lost connection.
				_wasConnected = false;
				NativeVoiceClient.Logout ();
			}
			RefreshServerAddresses ();
			if (_serverAddress == null) {
				logger.Error ("ConnectXmpp: no address for {0}", StateHub.Instance.ServerHost);
				return;
			}
			_connecting = true;
			_loggedInWithCredential = withCredential;
			StateHub.Instance.LastConnectedServer = _serverAddress.ToString ();
			logger.Info ("ConnectXmpp: {0} as {1}", _serverAddress, withCredential ? StateHub.Instance.Username : "guest");
			if (withCredential) {
				NativeVoiceClient.Login (StateHub.Instance.Username, StateHub.Instance.Credential, _serverAddress);
			} else {
				NativeVoiceClient.Login ("anonymous", string.Empty, _serverAddress, true);
			}
		}

		/// <summary>
		/// Looks the service's host up again (it may have moved since the last start).
		/// </summary>
		public void RefreshServerAddresses()
		{
			try {
				var host = StateHub.Instance.ServerHost;
				IPAddress address;
				_serverAddress = IPAddress.TryParse (host, out address) ? address
					: Dns.GetHostAddresses (host).First (a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
			} catch (Exception e) {
				logger.Error ("RefreshServerAddresses: {0}", e.Message);
			}
		}

		/// <summary>
		/// From the voice library's thread. A session that closes after being open is a lost
		/// connection: pending requests time out and a new login is tried until one succeeds.
		/// </summary>
		public void XmppStateChanged(int state)
		{
			_handler.Post (() => {
				if (state == (int)NativeVoiceClient.SessionState.XMPP_STATE_OPEN) {
					_connecting = false;
					_wasConnected = true;
				} else if (state == (int)NativeVoiceClient.SessionState.XMPP_STATE_CLOSED) {
					_connecting = false;
					if (_wasConnected) {
						_wasConnected = false;
						logger.Info ("Connection lost");
						ConnectionLost?.Invoke ();
					}
					ScheduleReconnect ();
				}
				XmppStateChange?.Invoke (state);
			});
		}

		private void ScheduleReconnect()
		{
			_handler.RemoveCallbacks (Reconnect);
			_handler.PostDelayed (Reconnect, ReconnectDelayMillis);
		}

		private void Reconnect()
		{
			if (!XmppConnected () && !_connecting) {
				ConnectXmpp ();
			}
		}

		/// <summary>
		/// A change of the network: checks whether the service can be reached, and connects again
		/// when it can and the connection is down.
		/// </summary>
		public void HandleReachabilityChanged(object sender, EventArgs e)
		{
			var connectivity = (Android.Net.ConnectivityManager)Android.App.Application.Context.GetSystemService (Android.Content.Context.ConnectivityService);
			var network = connectivity.ActiveNetworkInfo;
			bool reachable = network != null && network.IsConnected && GenesisAndroid.Native.Utilities.Reachability.IsHostReachable (StateHub.Instance.ServerHost);
			StateHub.Instance.ReachabilityStatus = reachable;
			logger.Info ("Reachability: {0}", reachable);
			if (reachable && !XmppConnected ()) {
				_connecting = false;
				ConnectXmpp ();
			}
		}

		#endregion

		#region Messages and the API

		public void SendMessage(string remoteJid, object data)
		{
			var json = JsonMessage.Serialize (data);
			logger.Debug ("SendMessage: {0} {1}", remoteJid, json);
			NativeVoiceClient.VoiceClientSendMessage (remoteJid, (int)NativeVoiceClient.MessageState.XMPP_CHAT_ACTIVE, json);
		}

		/// <summary>
		/// From the voice library's thread: API replies and errors, call causes from the call
		/// service, and redirections to another server.
		/// </summary>
		public void XmppMessageReceived(string remoteJid, int state, string message)
		{
			var data = JsonMessage.Deserialize (message);
			if (data == null) {
				logger.Error ("XmppMessageReceived: not JSON from {0}: {1}", remoteJid, message);
				return;
			}
			if (remoteJid.StartsWith (CallServiceJid)) {
				// A call's cause comes before its last state, on the same thread, and is kept in
				// that order.
				var call = CallHub.Instance.GetCall (null, Convert.ToUInt32 (data ["CallId"]));
				if (call != null && data.ContainsKey ("Cause")) {
					call.NativeCause = data ["Cause"].ToString ();
				}
			} else if (remoteJid.Contains (ApiDomainSuffix)) {
				_handler.Post (() => RouteApiMessage (data));
			}
		}

		private void RouteApiMessage(Dictionary<string, object> data)
		{
			if (!data.ContainsKey ("Error")) {
				ApiResponse?.Invoke (data);
			} else if (IsRedirect (data)) {
				Redirect (data);
			} else {
				ApiError?.Invoke (data);
			}
		}

		private static bool IsRedirect(Dictionary<string, object> data)
		{
			var type = (data ["Error"] as Newtonsoft.Json.Linq.JObject)?.Value<string> ("Type");
			return type == MagellanAPI.ErrorCode.MOVED_PERMANENTELY.ToString () || type == "301"
				|| type == MagellanAPI.ErrorCode.MOVED_TEMPORARILY.ToString () || type == "302";
		}

		/// <summary>
		/// The service moved: connect to the server the error names, then resend what is pending.
		/// </summary>
		private void Redirect(Dictionary<string, object> data)
		{
			var host = (data ["Error"] as Newtonsoft.Json.Linq.JObject).Value<string> ("Message");
			IPAddress address;
			if (!IPAddress.TryParse (host, out address)) {
				return;
			}
			logger.Info ("Redirected to {0}", address);
			Action<int> onOpen = null;
			onOpen = state => {
				if (state == (int)NativeVoiceClient.SessionState.XMPP_STATE_OPEN) {
					XmppStateChange -= onOpen;
					ConnectionRedirected?.Invoke ();
				}
			};
			XmppStateChange += onOpen;
			NativeVoiceClient.Logout ();
			_serverAddress = address;
			_connecting = true;
			NativeVoiceClient.Login (StateHub.Instance.Username, StateHub.Instance.Credential, address);
		}

		#endregion

		#region Calls

		/// <summary>
		/// From the voice library's thread: a call's new state. A call the hub does not know is an
		/// incoming one. A call that ends is reported with CallEnded.
		/// </summary>
		public void CallStateChanged(int state, string remoteJid, uint callId)
		{
			var call = CallHub.Instance.GetCall (remoteJid, callId) ?? CallHub.Instance.GetCall (null, callId);
			if (call == null) {
				if (state != (int)NativeVoiceClient.CallState.STATE_RECEIVEDINITIATE) {
					logger.Debug ("CallStateChanged: no call for {0} ({1})", remoteJid, callId);
					return;
				}
				call = CallHub.Instance.AddCall (remoteJid, state, callId);
				FillIncomingCall (call);
				CallStateChange?.Invoke (call);
				IncomingCall?.Invoke (call);
				return;
			}
			call.NativeCallId = callId;
			call.NativeState = state;
			CallStateChange?.Invoke (call);
			if (call.IsEnded) {
				CallEnded?.Invoke (call);
			}
		}

		/// <summary>
		/// An incoming call's number (or app user) from its JID, and the contact with that number.
		/// </summary>
		private static void FillIncomingCall(C3CallState call)
		{
			var user = call.RemoteJid.Split ('@') [0];
			call.IsA2A = call.RemoteJid.Contains ("@a2a.");
			if (call.IsA2A) {
				call.Blob = user;
				return;
			}
			var util = PhoneNumbers.PhoneNumberUtil.GetInstance ();
			call.ParsedNumber = util.ParsePhoneNumber (user);
			if (call.ParsedNumber == null) {
				call.PhoneNumber = user.TrimStart ('+');
				return;
			}
			string display, dial;
			util.PolyFormat (call.ParsedNumber, out display, out dial);
			call.PhoneNumber = dial;
			call.DisplayNumber = display;
			C3Contact contact;
			string phoneType;
			if (StateHub.Instance.AddressBook.MatchContact (call.ParsedNumber.CountryCode.ToString (), call.ParsedNumber.NationalNumber.ToString (), out contact, out phoneType)) {
				call.Contact = contact;
				call.PhoneType = phoneType;
			}
		}

		public void SendDTMF(C3CallState call, int number)
		{
			C3AudioManager.Instance.PlayDTMFSound (number == 10 ? '*' : number == 11 ? '#' : (char)('0' + number));
			NativeVoiceClient.VoiceClientSendDTMF (call.NativeCallId, number);
		}

		public void TriggerCallAudioPlayout()
		{
			CallAudioPlayout?.Invoke ();
		}

		#endregion

		#region Push notifications, contacts, provisioning

		public void TriggerPushNotificationsRegistered(string registrationId)
		{
			_handler.Post (() => PushNotificationsRegistered?.Invoke (registrationId));
		}

		public void TriggerPushNotificationsFailedToRegister(string error)
		{
			_handler.Post (() => PushNotificationsFailedToRegister?.Invoke (error));
		}

		/// <summary>
		/// A pushed message means the service wants the app (e.g. a call waits): connect if down.
		/// </summary>
		public void TriggerPushNotificationReceived(Dictionary<string, object> message)
		{
			_handler.Post (() => {
				logger.Info ("Push notification: {0}", message.ToOutput ());
				PushNotificationReceived?.Invoke (message);
				if (StateHub.Instance.HasCredential && !XmppConnected ()) {
					ConnectXmpp ();
				}
			});
		}

		public void TriggerContactsFavoritesChanged()
		{
			ContactsFavoritesChanged?.Invoke ();
		}

		public void TriggerContactsFinishedMatching()
		{
			ContactsFinishedMatching?.Invoke ();
		}

		public void TriggerNativeAddressBookChanged()
		{
			NativeAddressBookChanged?.Invoke ();
		}

		/// <summary>
		/// The device has its credential: the guest session gives way to the user's.
		/// </summary>
		public void TriggerDeviceProvisioned()
		{
			ConnectXmpp ();
			DeviceProvisioned?.Invoke ();
		}

		#endregion
	}
}
