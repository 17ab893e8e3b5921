/*
 * Hosts a KeypadVC as a fragment in a portrait-only activity that is not kept in history. The
 * keypad is created, given this activity's registered parameters by SavvyApp, and then placed in
 * the container. While the activity is in the foreground, a set OpenerVC records the keypad as its
 * presented controller.
 */
using System;

using Android.App;
using Android.Content.PM;
using GenesisShared;
using Android.Views;
using GenesisApp;
using MonoTouch.UIKit;

namespace Savvy.Android {
	[Activity(Label="Keypad", 
		ScreenOrientation=ScreenOrientation.Portrait, 
		ConfigurationChanges=ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, 
		Theme="@android:style/Theme.Holo.Light.NoActionBar", 
		NoHistory=true)]		
	public class KeypadActivity : C3Activity {
		KeypadVC _keypad;

		public UIViewController OpenerVC {
			get;set;
		}

		protected override void OnCreate (global::Android.OS.Bundle bundle) {
			base.OnCreate (bundle);

			SetContentView(Resource.Layout.KeypadActivity);

			_keypad = new KeypadVC(IntPtr.Zero);

            (Application as SavvyApp).RetrieveActivityParameters(this, _keypad);

			// Inject KeypadVC
			var t = this.FragmentManager.BeginTransaction();
			// Replace removes any fragment already in the container before adding the keypad.
			t.Replace (Resource.Id.keypadFragmentContainer, _keypad);
			t.Commit ();
		}
			
		protected override void OnResume() {
			base.OnResume ();
			if (OpenerVC != null)
				OpenerVC.PresentedViewController = _keypad;
		}

		protected override void OnPause() {
			base.OnPause ();
			if (OpenerVC != null)
				OpenerVC.PresentedViewController = null;
		}
	}
}
