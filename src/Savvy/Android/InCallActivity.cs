using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GenesisAndroid;
using PhoneNumbers;

namespace Savvy.Android
{
	/// <summary>
	/// The call screen: hosts the dial pad or the in-call fragment, with the parameters the opener
	/// registered (SetData, or a segue's data).
	/// </summary>
	[Activity (Label = "Call", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
	public class InCallActivity : C3Activity
	{
		public const int DialPadFragment = 0;
		public const int InCallFragment = 1;

		private UIViewController _fragment;

		/// <summary>
		/// Which fragment the screen hosts: DialPadFragment or InCallFragment.
		/// </summary>
		public int Fragment { get; set; }

		/// <summary>
		/// Registers what the in-call fragment of the next activity of activityType shows and dials.
		/// </summary>
		public static void SetData(Activity activity, Type activityType, int fragment, string number, PhoneNumber parsedNumber, int? rate,
			C3Contact contact, string phoneType, bool isA2A, string blob)
		{
			var app = (SavvyApp)(activity != null ? activity.Application : Application.Context);
			app.RegisterActivityParameters (activityType, new Dictionary<string, object> {
				{ "Fragment", fragment }, { "Number", number }, { "ParsedNumber", parsedNumber }, { "Rate", rate },
				{ "Contact", contact }, { "PhoneType", phoneType }, { "isA2A", isA2A }, { "Blob", blob }
			});
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.in_call_activity);

			var app = (SavvyApp)Application;
			app.RetrieveActivityParameters (this, null, true);
			_fragment = Fragment == DialPadFragment ? (UIViewController)new DialPadVC (IntPtr.Zero) : new InCallVC (IntPtr.Zero);
			app.RetrieveActivityParameters (this, _fragment);

			FragmentManager.BeginTransaction ().Replace (Resource.Id.fragment_container, _fragment).Commit ();
		}

		/// <summary>
		/// The EndCall segue: the end-of-call screen takes this screen's place.
		/// </summary>
		public void HandleSegueEndCall(Dictionary<string, object> data, Dictionary<string, EventHandler> events)
		{
			((SavvyApp)Application).RegisterActivityParameters (typeof(EndCallActivity), data);
			StartActivity (new Intent (this, typeof(EndCallActivity)));
			Finish ();
		}

		/// <summary>
		/// The contacts editor and picker answer the dial pad.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			var dialPad = _fragment as DialPadVC;
			if (dialPad == null || !dialPad.OnContactResult (requestCode, resultCode, data)) {
				base.OnActivityResult (requestCode, resultCode, data);
			}
		}
	}
}
