using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Genesis.Data;
using GenesisShared.CallCore;
using Newtonsoft.Json;
using NLog;
using SQLite;

namespace GenesisShared
{
	/// <summary>
	/// The app's shared state: settings, database, the device's credential, the current user and
	/// the hubs the screens reach through StateHub.Instance.
	/// </summary>
	public abstract class BaseStateHub
	{
		protected static Logger logger = LogManager.GetLogger ("StateHub");

		private const string CredentialKey = "Credential";
		private const string UsernameKey = "Username";
		private const string DeviceIdKey = "DeviceId";

		private readonly AppSettings _settings;
		private string _inviteCode;
		private bool _userLoaded;

		protected BaseStateHub ()
		{
			using (var reader = OpenSettings ()) {
				_settings = JsonConvert.DeserializeObject<AppSettings> (reader.ReadToEnd ());
			}
			LoadAppVersion ();
			InitDatabase ();
			Device = new C3Device ();
			CurrentUser = new C3User ();
			Rate = new C3Rate ();
			Store = new Savvy.Shared.Store ();
		}

		protected abstract StreamReader OpenSettings ();

		protected abstract void LoadAppVersion ();

		protected virtual void InitDatabase ()
		{
			Database = GenesisAndroid.Database.C3Database.Open ("savvy.db3");
			Database.CreateTableAsync<C3CallRecord> ().Wait ();
		}

		public SQLiteAsyncConnection Database { get; private set; }

		public string AppVersion { get; protected set; }

		public string ServerHost { get { return _settings.ServerHost; } }

		public string APIDomain { get { return _settings.APIDomain; } }

		public string WebURLBase { get { return _settings.WebURLBase; } }

		/// <summary>
		/// The commit the app was built from, as the build stamps it into the assembly.
		/// </summary>
		public string GitCommitHash {
			get {
				var version = GetType ().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute> ();
				var plus = version == null ? -1 : version.InformationalVersion.IndexOf ('+');
				return plus < 0 ? "unknown" : version.InformationalVersion.Substring (plus + 1);
			}
		}

		/// <summary>
		/// The address of the server the chat connection last went to.
		/// </summary>
		public string LastConnectedServer { get; set; }

		/// <summary>
		/// Whether the service was reachable at the last check; null when not checked since.
		/// </summary>
		public bool? ReachabilityStatus { get; set; }

		#region Credential

		public string Credential { get { return Keychain.Instance.Get (CredentialKey); } }

		public string Username { get { return Keychain.Instance.Get (UsernameKey); } }

		public int? DeviceId {
			get {
				var id = Keychain.Instance.Get (DeviceIdKey);
				return id == null ? (int?)null : int.Parse (id);
			}
		}

		public bool HasCredential { get { return Credential != null && Username != null; } }

		public void SetCredential(string username, string credential, int deviceId)
		{
			Keychain.Instance.Set (UsernameKey, username);
			Keychain.Instance.Set (CredentialKey, credential);
			Keychain.Instance.Set (DeviceIdKey, deviceId.ToString ());
		}

		#endregion

		public C3Device Device { get; private set; }

		public CallHub CallHub { get { return CallHub.Instance; } }

		public C3Rate Rate { get; private set; }

		public Savvy.Shared.Store Store { get; private set; }

		#region User

		public C3User CurrentUser { get; private set; }

		/// <summary>
		/// Null until the account information has been loaded once.
		/// </summary>
		public bool? FreeCallAvailable { get; private set; }

		/// <summary>
		/// The user with the account information from the service, loaded once and again when
		/// forced; null when it cannot be had.
		/// </summary>
		public Task<C3User> GetUserInfoAsync(bool forceLoad = false)
		{
			if (_userLoaded && !forceLoad) {
				return Task.FromResult (CurrentUser);
			}
			var tcs = new TaskCompletionSource<C3User> ();
			new MagellanAPI ().GetAccountInfo (
				response => {
					CurrentUser.InitWithDictionary (response);
					FreeCallAvailable = CurrentUser.FreeCallAvailable;
					_userLoaded = true;
					tcs.TrySetResult (CurrentUser);
				},
				(code, reason, message) => tcs.TrySetResult (null),
				() => tcs.TrySetResult (null));
			return tcs.Task;
		}

		/// <summary>
		/// The user's own invite code, asked once and again when forced; null when it cannot be had.
		/// </summary>
		public async Task<string> InviteCodeAsync(bool forceLoad = false)
		{
			if (_inviteCode == null || forceLoad) {
				try {
					_inviteCode = await new MagellanAPI ().GetInviteCodeAsync ();
				} catch (Exception e) {
					logger.Error ("InviteCodeAsync: {0}", e.Message);
				}
			}
			return _inviteCode;
		}

		#endregion
	}
}
