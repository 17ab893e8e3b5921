using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using GenesisShared;

namespace Savvy.Android
{
	/// <summary>
	/// The first-run screen: shown over the main screen while the device is provisioned with the
	/// service, and closed when it is.
	/// </summary>
	[Activity (Label = "Welcome", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue.Onboarding")]
	public class OnboardingActivity : C3Activity
	{
		public static void Start(Activity activity)
		{
			activity.StartActivity (new Intent (activity, typeof(OnboardingActivity)));
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.onboarding_activity);
			if (StateHub.Instance.HasCredential) {
				Finish ();
				return;
			}
			EventHub.Instance.DeviceProvisioned += OnDeviceProvisioned;
		}

		protected override void OnDestroy()
		{
			EventHub.Instance.DeviceProvisioned -= OnDeviceProvisioned;
			base.OnDestroy ();
		}

		private void OnDeviceProvisioned()
		{
			RunOnUiThread (Finish);
		}

		/// <summary>
		/// The app cannot be used before the device is provisioned, so back does not leave.
		/// </summary>
		public override void OnBackPressed()
		{
		}
	}
}
