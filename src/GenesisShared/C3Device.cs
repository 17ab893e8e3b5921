using System;
using System.Collections.Generic;
using Android.Content;
using NLog;

namespace GenesisShared.CallCore
{
	/// <summary>
	/// The phone the app runs on: its locale, screen and vibrator, and its provisioning with the
	/// service (a credential made once, registered with the push id, then kept in the Keychain).
	/// </summary>
	public class C3Device
	{
		private static Logger logger = LogManager.GetLogger ("C3Device");

		private Context Context { get { return Android.App.Application.Context; } }

		public string LocaleCountryCode { get { return Java.Util.Locale.Default.Country; } }

		public string LocaleLanguageCode { get { return Java.Util.Locale.Default.Language; } }

		public string Platform { get { return "Android"; } }

		/// <summary>
		/// Screens at least 1.7 times taller than wide, e.g. 1080x1920, count as tall.
		/// </summary>
		public bool IsTall {
			get {
				var metrics = Context.Resources.DisplayMetrics;
				return metrics.HeightPixels >= 1.7 * metrics.WidthPixels;
			}
		}

		public void Vibrate()
		{
			var vibrator = (Android.OS.Vibrator)Context.GetSystemService (Context.VibratorService);
			vibrator.Vibrate (500);
		}

		/// <summary>
		/// Provisions a device that has no credential yet, once the connection to the service is
		/// open; DeviceProvisioned fires when the credential is kept.
		/// </summary>
		public void StartProvisioning(string registrationId)
		{
			if (StateHub.Instance.HasCredential) {
				return;
			}
			if (!EventHub.Instance.XmppConnected ()) {
				logger.Info ("StartProvisioning: waiting for the connection");
				Action<int> onState = null;
				onState = state => {
					if (EventHub.Instance.XmppConnected ()) {
						EventHub.Instance.XmppStateChange -= onState;
						StartProvisioning (registrationId);
					}
				};
				EventHub.Instance.XmppStateChange += onState;
				EventHub.Instance.ConnectXmpp ();
				return;
			}

			var credential = Utilities.RandomString (32, new Random ());
			var request = new Dictionary<string, object> {
				{ "Credential", credential },
				{ "PushToken", registrationId },
				{ "Platform", Platform },
				{ "AppVersion", StateHub.Instance.AppVersion },
				{ "Locale", LocaleCountryCode }
			};
			new MagellanAPI ().DeviceProvision (request,
				response => {
					StateHub.Instance.SetCredential (response ["Username"].ToString (), credential, Convert.ToInt32 (response ["DeviceId"]));
					logger.Info ("Device provisioned: {0}", StateHub.Instance.Username);
					GoogleAnalyticsHelper.LogAccountCreated ();
					EventHub.Instance.TriggerDeviceProvisioned ();
				},
				(code, reason, message) => logger.Error ("Provisioning failed: {0} {1}", code, reason),
				() => logger.Error ("Provisioning timed out"));
		}
	}
}
