/*
 * Verifies a phone number with a PIN. On creation it reads the country and number staged in
 * Helper, asks the server to send a PIN by SMS or voice call, and starts a countdown that reveals
 * a resend link. The verify button is enabled only for a 4-character PIN, which is submitted
 * through MagellanAPI. On success the account or number data in StateHub is refreshed and the
 * caller ID is set, then the screen returns to the main account tab and opens CallerIDActivity.
 * Failures map server reason strings to error dialogs.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Views;
using Android.Text;
using Android.Widget;
using GenesisShared;
using PhoneNumbers;
using GenesisShared.Util;
using NLog;
using Android.Content;
using Newtonsoft.Json.Linq;
using Android.Gms.Analytics;
using System.Threading;

namespace Savvy.Android
{	
	[Activity (ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue", Label = "VerifyPhoneNumberActivity")]			
	public class VerifyPhoneNumberActivity : C3Activity
	{
		
		Button VerifyNumberButton;
		EditText PinField;
		TableRow TimerLabelRow;
		TextView TimerLabel;
		TextView CountryLabel;
		TextView DialCodeLabel;
		TextView NumberLabel;
		ImageView FlagIcon;
		TableRow ResendPinButtonRow;
		TextView ResendPinButton;

		bool _isSms;
		PhoneNumberUtil _phoneNumberUtil;
		C3Country Country;
		MagellanAPI _api;
		System.Threading.Timer _timer;
		TimeSpan _countDown;
		public PhoneNumber ParsedNumberObject { get; set; }
		private Logger logger = LogManager.GetLogger ("VerifyPhoneNumberActivity");

		/// <summary>
		/// isSms picks the PIN delivery method. OnCreate defaults to SMS when the extra is missing.
		/// </summary>
		public static void Start(Context context, bool isSms)
		{
			var intent = new Intent(context, typeof (VerifyPhoneNumberActivity));
			intent.PutExtra("useSms", isSms );
			context.StartActivity(intent);
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			_isSms = this.Intent.GetBooleanExtra ("useSms", true);
			this.SetContentView(Resource.Layout.verify_number);

			// Create your application here
			_api = new MagellanAPI ();
			_phoneNumberUtil = PhoneNumberUtil.GetInstance ();

			// Helper's staged country and parsed number must be set before this activity starts,
			// because both are used right away below.
			Country = Helper.VerifyPhoneNumberActivity_Country;
			ParsedNumberObject = Helper.VerifyPhoneNumberActivity_ParsedNumber;

			ResendPinButtonRow = FindViewById<TableRow>(Resource.Id.verifyNumberCodeResendpinRow);
			ResendPinButton = FindViewById<TextView>(Resource.Id.verifyNumberCodeResendpinLabel);
			TimerLabelRow = FindViewById<TableRow>(Resource.Id.verifyNumberCodeTimerRow);
			TimerLabel = FindViewById<TextView>(Resource.Id.verifyNumberCodeTimerLabel);

			PinField = FindViewById<EditText>(Resource.Id.verifyNumberCodeField);
			FlagIcon = FindViewById<ImageView>(Resource.Id.callerIDNumberFlagImageview);
			DialCodeLabel = FindViewById<TextView>(Resource.Id.callerIDNumberDialCodeLabel);
			CountryLabel = FindViewById<TextView>(Resource.Id.callerIDNumberCountryNameLabel);
			VerifyNumberButton = FindViewById<Button>(Resource.Id.verifyNumberCodeSetButton);
			VerifyNumberButton.Enabled = false;
			NumberLabel = FindViewById<TextView>(Resource.Id.callerIDNumberFieldLabel);
			PinField.InputType = InputTypes.ClassPhone;

			CountryLabel.Text = Country.LocalizedName;
			DialCodeLabel.Text = "+" + Country.Prefix;
			FlagIcon.SetImageBitmap(Country.GetFlagIcon(this));
			// The number is shown in national format, while the server receives the country prefix
			// plus the raw number.
			NumberLabel.Text = PhoneNumberUtil.GetInstance().Format(ParsedNumberObject, PhoneNumberFormat.NATIONAL);

			// The PIN request and the countdown both start here, and the resend link repeats both.
			SendPhoneNumberToServer();
			LaunchWaitTimer();

			this.SetupActionBar(Resource.String.verification, true);

			PinField.TextChanged += (sender, e) => {
				// The button is enabled exactly at 4 characters; with 3 or 5 characters it is
				// disabled.
				VerifyNumberButton.Enabled = (PinField.Text.Length == 4);
			};
			VerifyNumberButton.Click += VerifyNumber;
			ResendPinButton.Click += (sender, e) => {
				SendPhoneNumberToServer();
				LaunchWaitTimer();
			};
		}

		#region Events
		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
			// The menu is cleared first so repeated prepare calls do not add duplicate items.
			menu.Clear ();
			MenuInflater.Inflate (Resource.Menu.callerid_menu, menu);
			return true;
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				break;
			case Resource.Id.action_closeNumbers:
				Helper.ReOpenSavvyMainActivityAndClearTop (this, (int)GenesisApp.MainActivity.Tabs.TAB_ACCOUNT);
				break;
			default:
				return base.OnOptionsItemSelected (item);
			}
			return true;
		}
		#endregion

		#region Timer
		void LaunchWaitTimer ()
		{
			TimerLabelRow.Visibility = ViewStates.Visible;
			ResendPinButtonRow.Visibility = ViewStates.Gone;
			// With a due time of 0, the first tick runs at once and brings the count to 19 s. The
			// 20th tick, about 19 s after start, reaches zero, disposes the timer and shows the
			// resend link.
			_countDown = new TimeSpan (0, 0, 20);
			var oneSecond = new TimeSpan (0, 0, 1);

			// The timer callback runs on a thread-pool thread, which is why the display helpers
			// use RunOnUiThread.
			_timer = new Timer(o => {
				_countDown -= oneSecond;
				UpdateTimerDisplay();

				// The exact comparison works because the count starts at a whole 20 s and drops by
				// exactly one second per tick.
				if(_countDown == TimeSpan.Zero) {
					_timer.Dispose();
					ShowResendButton();
				}
			}, null, 0, 1000);
		}

		void UpdateTimerDisplay ()
		{
			RunOnUiThread (() => {
				// The TimeSpan is formatted into the resource string, for example "00:00:19".
				TimerLabel.Text = string.Format(this.Resources.GetString(Resource.String.refresh_number_timer_text), _countDown);
			});
		}

		void ShowResendButton ()
		{
			RunOnUiThread (() => {
				ResendPinButtonRow.Visibility = ViewStates.Visible;
				TimerLabelRow.Visibility = ViewStates.Gone;
			});
		}
		#endregion

		#region Button Events
		void VerifyNumber (object sender, EventArgs eventArgs)
		{
			// The number is built the same way as in SendPhoneNumberToServer, so it matches the
			// one the PIN was sent for.
			var number = Country.Prefix + Helper.VerifyPhoneNumberActivity_RawNumber;

			_api.ConfirmPhoneNumber(Country.CountryCode, number, PinField.Text, NumberVerificationSucceeded, NumberVerificationFailed, NumberVerificationTimedout);
		}
		#endregion

		#region API Calls

		void SendPhoneNumberToServer ()
		{
			// "sms" or "voice" selects the delivery method; no timeout callback is given for this
			// request.
			_api.AddPhoneNumber(Country.CountryCode, (Country.Prefix + Helper.VerifyPhoneNumberActivity_RawNumber), (_isSms ? "sms" : "voice"), AddNumberSucceeded, AddNumberFailed, null);
		}

		void AddNumberSucceeded (Dictionary<string, object> response)
		{
		}

		void AddNumberFailed (MagellanAPI.ErrorCode code, string reason, string message)
		{
			ErrorReason error;
			// The server's reason string is parsed by name into ErrorReason. Reasons that do not
			// parse, or that are not listed below, show no dialog.
			if (Enum.TryParse (reason, out error)) {
				switch (error) {
				case ErrorReason.DUPLICATE:
					this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.delete_number_error_dupilcate));
					break;
				case ErrorReason.TOO_MANY_NUMBERS:
					this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.error_number_too_many_numbers));
					break;
				case ErrorReason.TOO_MANY_CALLS:
					this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.error_add_number_too_many_failure));
					break;
				}
			}
		}

		async void NumberVerificationSucceeded(Dictionary<string, object> response)
		{
			string phone = Country.Prefix + Helper.VerifyPhoneNumberActivity_RawNumber;

			// With "RefreshAccountInfo" the user info and invite code are fetched again. Otherwise
			// the "Numbers" array in the response reloads the user's numbers.
			if (response.ContainsKey ("RefreshAccountInfo")) {
				await StateHub.Instance.GetUserInfoAsync (true);
				await StateHub.Instance.InviteCodeAsync (true);
			}
			else {
				StateHub.Instance.CurrentUser.ReloadNumbers (response ["Numbers"] as JArray);
			}

			StateHub.Instance.CurrentUser.UserCallerID = phone;

			// Close reopens the main activity at the account tab and clears activities above it.
			// This screen then finishes and CallerIDActivity starts on top.
			Close ();
			this.Finish ();
			CallerIDActivity.Start (this);
		}

		void JumpToAddPhone()
		{
			OnBackPressed ();
		}

		void NumberVerificationFailed (MagellanAPI.ErrorCode code, string reason, string message)
		{
			ErrorReason error;
			if(Enum.TryParse(reason, out error))
			{
				switch(error)
				{
					case ErrorReason.INCORRECT_PIN:
						this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.error_incorrect_pin));
						break;
					case ErrorReason.NUMBER_NOT_FOUND:
						this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.error_number_not_found));
						break;
					case ErrorReason.TOO_MANY_FAILURES:
						// After too many failures, dismissing the dialog runs JumpToAddPhone,
						// which goes back to the previous screen.
						this.ConfirmAction (GetString (Resource.String.error_alert_title), GetString (Resource.String.error_too_many_failures), JumpToAddPhone);
						break;
				}
			}
		}

		void NumberVerificationTimedout()
		{
			// The timeout dialog is posted to the UI thread.
			RunOnUiThread (() => {
				this.ConfirmAction(GetString (Resource.String.error_alert_title), GetString (Resource.String.verify_number_timeout_text));
			});
		}
		#endregion
		void Close ()
		{
			Helper.ReOpenSavvyMainActivityAndClearTop (this, (int)GenesisApp.MainActivity.Tabs.TAB_ACCOUNT);
		}
	}
}
