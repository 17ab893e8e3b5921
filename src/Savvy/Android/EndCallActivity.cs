using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Savvy.Android
{
	/// <summary>
	/// The end-of-call screen (the EndCall segue): hosts EndCallVC with the ended call.
	/// </summary>
	[Activity (Label = "Call Ended", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
	public class EndCallActivity : C3Activity
	{
		private EndCallVC _fragment;
		private EventHandler _onContactEditClosed;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.SimpleFramgetActivity);
			_fragment = new EndCallVC (IntPtr.Zero);
			((SavvyApp)Application).RetrieveActivityParameters (this, _fragment);
			FragmentManager.BeginTransaction ().Replace (Resource.Id.fragment_container, _fragment).Commit ();
		}

		/// <summary>
		/// The ContactEdit segue: the phone's contacts editor with the caller's name and number;
		/// its OnClose handler runs when the editor returns.
		/// </summary>
		public void HandleSegueContactEdit(Dictionary<string, object> data, Dictionary<string, EventHandler> events)
		{
			if (events != null) {
				events.TryGetValue ("OnClose", out _onContactEditClosed);
			}
			ContactHelper.CreateContact (this, data);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			if (requestCode == (int)ContactHelper.RequestCode.CreateContact && _onContactEditClosed != null) {
				var handler = _onContactEditClosed;
				_onContactEditClosed = null;
				handler (this, EventArgs.Empty);
			}
		}
	}
}
