/*
 * Sends the trimmed code from the text field to MagellanAPI's claim call and reports the outcome.
 * Any exception from the claim is shown as an invalid code, and the screen stays open for another
 * try. On success the user info is fetched again with true passed before a confirmation is shown,
 * and closing that confirmation finishes the activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GenesisShared;

namespace Savvy.Android
{
	/// <summary>
	/// Claims a friend's invite code; the service credits it once per user.
	/// </summary>
	[Activity (Label = "Referral Code", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]
	public class ReferralCodeActivity : C3Activity
	{
		public static void Start(Context context)
		{
			context.StartActivity (typeof (ReferralCodeActivity));
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.referral_code_activity);
			this.SetupActionBar (Resource.String.ReferralCode, true);

			var codeField = FindViewById<EditText> (Resource.Id.GiveCredit);
			FindViewById<Button> (Resource.Id.GetCredit).Click += async (sender, e) => {
				try {
					// Trim drops spaces typed or pasted around the code before it is sent.
					await new MagellanAPI ().ClaimInvitationAsync (codeField.Text.Trim ());
				} catch (Exception) {
					this.ShowMessage (GetString (Resource.String.error_alert_title), GetString (Resource.String.InvalidReferralCode));
					return;
				}
				// The new balance shows on the account screen.
				await StateHub.Instance.GetUserInfoAsync (true);
				// Finish is the message's callback, so the screen closes once the confirmation is
				// dismissed.
				this.ShowMessage (GetString (Resource.String.ProgressHUD_Tilte_OK), GetString (Resource.String.referral_code_claimed), Finish);
			};
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			// global:: is needed because the bare Android.Resource would resolve to the
			// Savvy.Android namespace.
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				return true;
			}

			return base.OnOptionsItemSelected (item);
		}
	}
}
