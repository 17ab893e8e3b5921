/*
 * Collects a phone number for a chosen country, checks it with libphonenumber and passes it on to
 * VerifyPhoneNumberActivity. The country starts at C3Country.DefaultCountry and is replaced
 * whenever the country picker reports a choice; ShowCountry then redraws the flag, the name and
 * the dialing prefix. Both buttons run the same check and differ only in the bool they pass on.
 * The number reaches the next screen only through static Helper fields, so those fields must be
 * set before VerifyPhoneNumberActivity.Start is called.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GenesisShared;
using PhoneNumbers;

namespace Savvy.Android
{
	/// <summary>
	/// The number to add: its country (tap the name to pick another) and its digits, then
	/// VerifyPhoneNumberActivity sends the PIN by SMS or by a voice call.
	/// </summary>
	[Activity (Label = "Add Phone Number", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]
	public class AddPhoneNumberActivity : C3Activity
	{
		private C3Country _country = C3Country.DefaultCountry ();
		private EditText _numberField;

		public static void Start(Context context)
		{
			context.StartActivity (typeof (AddPhoneNumberActivity));
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.add_phone_number);
			this.SetupActionBar (Resource.String.Add_Phone_Number, true);

			_numberField = FindViewById<EditText> (Resource.Id.add_phone_number_yourPhoneNumber);
			// Runs once before any choice is made, so the default country shows as soon as the
			// screen opens.
			ShowCountry ();
			FindViewById<TextView> (Resource.Id.add_phone_number_countryName).Click += (sender, e) =>
				SelectCountryActivity.Start (this, (sender2, e2) => {
					_country = (e2 as C3CountryEventArgs).Country;
					ShowCountry ();
				});
			FindViewById<Button> (Resource.Id.sms_btn).Click += (sender, e) => Verify (true);
			FindViewById<Button> (Resource.Id.Voice_btn).Click += (sender, e) => Verify (false);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			// global:: is needed because inside namespace Savvy.Android a bare Android.Resource
			// would resolve to Savvy.Android. The action bar's up arrow behaves like Back.
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				return true;
			}

			return base.OnOptionsItemSelected (item);
		}

		void ShowCountry ()
		{
			FindViewById<ImageView> (Resource.Id.add_phone_number_countryLogo).SetImageBitmap (_country.GetFlagIcon (this));
			FindViewById<TextView> (Resource.Id.add_phone_number_countryName).Text = _country.LocalizedName;
			FindViewById<TextView> (Resource.Id.add_phone_number_countryCode).Text = "+" + _country.Prefix;
		}

		/// <summary>
		/// VerifyPhoneNumberActivity reads the number from Helper; the raw number is the national
		/// digits it puts after the country's prefix.
		/// </summary>
		void Verify (bool isSms)
		{
			var util = PhoneNumberUtil.GetInstance ();
			PhoneNumber parsed = null;
			// Text without "+" is read as a national number of the chosen region. Text starting
			// with "+" carries its own country code, and IsValidNumberForRegion below rejects it
			// if that code belongs to another region. Text that is not a number, such as an empty
			// field, throws NumberParseException; the catch leaves parsed null, so both cases show
			// the same error.
			try {
				parsed = util.Parse (_numberField.Text, _country.CountryCode);
			} catch (NumberParseException) {
			}
			if (parsed == null || !util.IsValidNumberForRegion (parsed, _country.CountryCode)) {
				this.ShowMessage (GetString (Resource.String.error_alert_title), GetString (Resource.String.NotValidNumber));
				return;
			}

			Helper.VerifyPhoneNumberActivity_Country = _country;
			Helper.VerifyPhoneNumberActivity_ParsedNumber = parsed;
			// The national number drops the trunk prefix. For example, with GB chosen, "020 7946
			// 0000" gives 2079460000.
			Helper.VerifyPhoneNumberActivity_RawNumber = parsed.NationalNumber.ToString ();
			VerifyPhoneNumberActivity.Start (this, isSms);
		}
	}
}
