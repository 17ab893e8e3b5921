/*
 * Takes CALL and CALL_PRIVILEGED intents with a tel: URI and hands the number to
 * InCallActivity.SetData before the base OnCreate runs. When the activity is destroyed, it starts
 * SavvyMainActivity as a fresh task.
 */
using System;
using Android.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;

using Genesis.Data;

namespace Savvy.Android
{
	[Activity(Label = "Outgoing Call",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden,
        Theme = "@android:style/Theme.Holo.Light.NoActionBar",
        NoHistory = true)]
    [IntentFilter(new String[] { "android.intent.action.CALL", "android.intent.action.CALL_PRIVILEGED" }, Categories = new[] { Intent.CategoryDefault }, DataScheme = "tel")]
	public class OutgoingCallActivity : InCallActivity
	{
		public OutgoingCallActivity()
		{
			
		}

		protected override void OnCreate(Bundle bundle)
		{
			var data = Intent.Data;
			// For "tel:5550100", SchemeSpecificPart is "5550100"; an intent with no data or an
			// empty number goes straight to base.OnCreate.
			if (data != null && !string.IsNullOrEmpty(data.SchemeSpecificPart))
			{
				InCallActivity.SetData(this, typeof(OutgoingCallActivity), InCallActivity.InCallFragment, data.SchemeSpecificPart, null, null, null, null, false, null);
			}
			base.OnCreate(bundle);
		}

		protected override void OnDestroy()
		{
			var mainIntent = new Intent(this, typeof(SavvyMainActivity));
			// NewTask together with ClearTask clears the activities already in that task before
			// the main activity starts.
			mainIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			this.StartActivity(mainIntent);
			base.OnDestroy();
		}
	}



}
