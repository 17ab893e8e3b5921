using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GenesisShared
{
	/// <summary>
	/// The app's secrets and lasting settings (credential, device, trace address), kept in a file in
	/// the app's private storage, so they survive a restart of the app.
	/// </summary>
	public class Keychain
	{
		private static readonly Keychain _instance = new Keychain ();
		public static Keychain Instance { get { return _instance; } }

		private readonly object _lock = new object ();
		private Dictionary<string, string> _items;

		private string FilePath {
			get { return Path.Combine (Android.App.Application.Context.FilesDir.AbsolutePath, "keychain.json"); }
		}

		private Dictionary<string, string> Items {
			get {
				if (_items == null) {
					_items = File.Exists (FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (FilePath))
						: new Dictionary<string, string> ();
				}
				return _items;
			}
		}

		/// <summary>
		/// Null when nothing is kept under the key.
		/// </summary>
		public string Get(string key)
		{
			lock (_lock) {
				string value;
				return Items.TryGetValue (key, out value) ? value : null;
			}
		}

		public void Set(string key, string value)
		{
			lock (_lock) {
				Items [key] = value;
				File.WriteAllText (FilePath, JsonConvert.SerializeObject (Items));
			}
		}

		public void Remove(string key)
		{
			lock (_lock) {
				if (Items.Remove (key)) {
					File.WriteAllText (FilePath, JsonConvert.SerializeObject (Items));
				}
			}
		}
	}
}
