/*
 * Runs a dial pad that builds a phone number as a country dial code plus national digits, redraws
 * it with libphonenumber's as-you-type formatter, looks up a calling rate and matches the number
 * to an address-book contact. Each key press, delete or country pick edits _nationalNumber or
 * _countryDialCode, redraws the labels, then calls ParseAndDetectRegionChange, which can rewrite
 * both fields and the formatter. After that, UpdateCallingRateAsync reads _parsedNumber and
 * MatchContactAsync refreshes the title bar. Dial hands the shared fields to the in-call screen,
 * or recalls the last dialed number when nothing is typed. SetupView wires the Android views to
 * these handlers.
 */
using GenesisAndroid;
using GenesisShared;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using System;
using System.Collections.Generic;
using System.Linq;

using MonoTouch.Foundation;
using MonoTouch.UIKit;
using PhoneNumbers;
using SQLite;
using System.Threading.Tasks;

namespace Savvy.Android {
    public class DialPadVC : UIViewController
    {
        /// <summary>
        /// Written to only from the catch block of the rate lookup.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetLogger("DialPadVC");

        public const string SEGUE = "DialPad";

        /// <summary>
        /// Only the single-argument IntPtr constructor assigns _api and _phoneNumberUtil.
        /// </summary>
        private MagellanAPI _api;
        private PhoneNumberUtil _phoneNumberUtil;
        /// <summary>
        /// The result of the last successful parse. It is null before any digit and after a failed
        /// parse. It feeds the rate lookup and decides whether the title bar offers Add Contact.
        /// </summary>
        private PhoneNumber _parsedNumber;
        private AsYouTypeFormatter _formatter;
        /// <summary>
        /// Region code for the formatter. While it is null, the next successful parse always
        /// recomputes the region.
        /// </summary>
        private string _regionForCurrentNumber;
        /// <summary>
        /// Country calling code as digits without a plus sign, for example "1" or "44".
        /// </summary>
        private string _countryDialCode;
        /// <summary>
        /// The digits after the dial code. It can briefly hold a typed 00 or 011 prefix until a
        /// parse replaces it.
        /// </summary>
        private string _nationalNumber;

        /// <summary>
        /// Null means there is no paid rate: nothing is typed, the call is free, or the lookup
        /// failed.
        /// </summary>
        private int? _callingRate = null;
        private C3Contact _contact;
        private string _phoneType;
        private C3User _user;
        /// <summary>
        /// Set from the second rate-search result. When true, the call is shown as free and
        /// unlimited.
        /// </summary>
        private bool _isA2A = false;
        /// <summary>
        /// Third rate-search result, forwarded unchanged to the in-call screen.
        /// </summary>
        private string _blob;

        public DialPadVC()
        {
        }

        public DialPadVC(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public DialPadVC(IntPtr handle)
            : base(handle)
        {
            _api = new MagellanAPI();
            _isA2A = false;
            _phoneNumberUtil = PhoneNumberUtil.GetInstance();
        }
		public C3Country InitCountry { get; set; }	// if this is specified, use this country and ignore everything else
		/// <summary>
		/// When set, Close unwinds to this target instead of dismissing. It is also forwarded to
		/// the in-call screen.
		/// </summary>
		public string UnwindTarget {get;set;}

        #region UIViewController

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UseTransparentNavBar();
            AddFrostedBackdrop(null);
            AdjustLayoutForScreenHeight();

            // A preset country goes through the same path as a picker choice, which sets the dial
            // code, region and formatter together.
            if (this.InitCountry != null) {
                this.OnCountrySelected (null, new C3CountryEventArgs (this.InitCountry));
            }
            else {
                _regionForCurrentNumber = StateHub.Instance.Device.LocaleCountryCode;
                _parsedNumber = null;
                // The numeric calling code for the locale region becomes a string, for example
                // region "GB" gives "44".
                _countryDialCode = _phoneNumberUtil.GetCountryCodeForRegion(_regionForCurrentNumber).ToString();
                _nationalNumber = string.Empty;
                _formatter = _phoneNumberUtil.GetAsYouTypeFormatter(_regionForCurrentNumber);
            }

            ContactNameButton.SetTitle(string.Empty, UIControlState.Normal);
            PhoneTypeLabel.Text = string.Empty;
            DialCodeLabel.Text = _countryDialCode;
            NumberLabel.Text = _nationalNumber;

            // Not awaited. Before any digit is typed, the label is empty, so this only shows the
            // Free or blank state.
            UpdateCallingRateAsync();
        }

        public override async void ViewDidAppear(bool animated)
        {
			base.ViewDidAppear (animated);
			await Task.Delay(100);	// seems like we need this delay to make sure the button is wide enough, otherwise it'll be empty
			if (View == null)
				return;

			// support Japanese text
            var imageButton = View.FindViewById<ImageButton>(Resource.Id.numbers_delete);
            // Converts 20 dip to pixels for the gap kept on each side of the delete button.
            var strut = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20, Resources.DisplayMetrics);
            var panelWidth = ((RelativeLayout)imageButton.Parent).Width;
            // The two side buttons split what is left, for example a 1080-pixel panel with a
            // 200-pixel delete button and 60-pixel struts gives (1080 - 200 - 120) / 2 = 440 each.
            var buttonWidth = (panelWidth - imageButton.Width - strut * 2) / 2;
            var clearButton = View.FindViewById<LinearLayout>(Resource.Id.numbers_clear);
			var clearButtonLayout = clearButton.LayoutParameters;
            clearButtonLayout.Width = buttonWidth;
            clearButton.LayoutParameters = clearButtonLayout;
            ((TextView)clearButton.GetChildAt(0)).Text = GetString(Resource.String.ClearNumber);
			
            var addContactButton = View.FindViewById<LinearLayout>(Resource.Id.numbers_add);
			var addContactButtonLayout = addContactButton.LayoutParameters;
			addContactButtonLayout.Width = buttonWidth;
			addContactButton.LayoutParameters = addContactButtonLayout;
            ((TextView)addContactButton.GetChildAt(0)).Text = GetString(Resource.String.AddContact);
        }

        public override void PrepareForSegue(UIStoryboardSegue segue, NSObject sender)
        {
        }

        #endregion

        #region Android Activity

        [Action ("Close:forEvent:")]
        void Close (NSObject sender, UIEvent evt)
        {
			if (this.UnwindTarget != null)
				this.UnwindViewController (this.UnwindTarget);
			else
            	this.DismissViewController (true, null);
        }

        [Action ("NumberKeyPressed:forEvent:")]
        void NumberKeyPressed (NSObject sender, UIEvent evt)
        {
            // Each key's Tag holds a character code, so a Tag of 55 becomes '7'.
            var number = (char) ((UIButton)sender).Tag;
            // The order matters. The display is updated first, the parse may then rewrite the dial
            // code and digits, and the rate and contact steps read the parsed result.
            AppendDigitToNumberDisplay(number);
            ParseAndDetectRegionChange();
            UpdateCallingRateAsync();
            MatchContactAsync();
        }

        [Action ("DeleteDigit:forEvent:")]
        void DeleteDigit (NSObject sender, UIEvent evt)
        {
            // Deleting trims the national digits first. Once they are empty, it trims the dial
            // code one digit at a time, with no reparse, rate lookup or contact match.
            if (!string.IsNullOrEmpty(_nationalNumber)) {
                _nationalNumber = _nationalNumber.Substring(0, _nationalNumber.Length - 1);
                ResetNumberDisplay();
                ParseAndDetectRegionChange();
                UpdateCallingRateAsync();
                MatchContactAsync();
            }
            else if (!string.IsNullOrEmpty(_countryDialCode)) {
                // For example "44" becomes "4".
                _countryDialCode = _countryDialCode.Substring(0, _countryDialCode.Length - 1);
                ResetNumberDisplay();
            }
        }

        [Action("DeleteAllDigits:")]
        void DeleteAllDigits(UILongPressGestureRecognizer sender)
        {
            // Acts only in the Began state, so one long press clears the national digits once. The
            // dial code is kept.
            if (sender.State == UIGestureRecognizerState.Began) {
                _nationalNumber = string.Empty;
                ResetNumberDisplay();
                ParseAndDetectRegionChange();
                UpdateCallingRateAsync();
                MatchContactAsync();
            }
        }

        [Action ("Dial:forEvent:")]
        async void Dial (NSObject sender, UIEvent evt)
        {
            // With nothing typed, the first press recalls the last dialed number and a second
            // press dials it.
            if (string.IsNullOrEmpty(_nationalNumber))
            {
                _nationalNumber = await GetLastDialedNumberAsync();
                if (string.IsNullOrEmpty(_nationalNumber))
                    return;

                // With the dial code empty, the recalled digits are parsed as "+" plus the digits,
                // or against the device locale if they start with 00 or 011. On success the new
                // code differs from the empty one, so the parse also redraws the display.
                _countryDialCode = string.Empty;
                ParseAndDetectRegionChange();
                UpdateCallingRateAsync();
                MatchContactAsync();
                return;
            }

            // Every value the in-call screen needs travels in the data dictionary. The number is
            // rebuilt from the dial code and national digits.
            this.PerformSegueWithData(InCallVC.SEGUE, new Dictionary<string, object>() {
                {"Fragment", InCallActivity.InCallFragment}, {"Contact", _contact}, {"PhoneType", _phoneType},
                {"ParsedNumber", _parsedNumber}, {"Number", _phoneNumberUtil.FormatForDisplayNoSpace(_countryDialCode, _nationalNumber)},
                {"Rate", _callingRate}, {"isA2A", _isA2A}, {"Blob", _blob},
				{"UnwindTarget", this.UnwindTarget},
            }, null, true);
        }

        [Action ("AddNumberOrOpenContact:forEvent:")]
        void AddNumberOrOpenContact (NSObject sender, UIEvent evt)
        {
            // Id 0 means no matched contact, which leads to the add-contact choices.
            OnContactAction(_contact == null ? 0 : _contact.Id);
        }

        #endregion

        #region Internal

        void AdjustLayoutForScreenHeight()
        {
            // Tall screens keep the storyboard sizes. Shorter screens get a smaller dial image and
            // tighter constraints.
            if (StateHub.Instance.Device.IsTall)
                return;

            DialButton.SetImageWithFile("calls-phone-iphone4.png");
            VSpaceNavBarToNumberArea.Constant = 4;
            VSpaceNumbersToDialButton.Constant = 4;
            BottomBarHeight.Constant = 54;
            DialButtonWidth.Constant = 103;
            DialButtonHeight.Constant = 49;
        }

        async void UpdateCallingRateAsync()
        {
            if (_user == null) {
                _user = await StateHub.Instance.GetUserInfoAsync();	// this is required so we can show the talk time
            }
            if (_user == null) {
                ReportError (StringExtension.T("failed to get account information", "FailedGetAccountInfo"), () => Close(null, null));
                return;
            }

            // Decides on the label text, not on _nationalNumber. Both are kept in step by
            // ResetNumberDisplay and AppendDigitToNumberDisplay.
            if (string.IsNullOrEmpty(NumberLabel.Text))
            {
                // An empty number still allows dialing, because Dial then recalls the last number.
                CallingRateLabel.Text = _user.FreeCallAvailable ? StringExtension.T("Free", "Free") : string.Empty;
                TalkTimeLabel.Text = string.Empty;
                _callingRate = null;
                DialButton.Enabled = true;
            }
            else
            {
                try
                {
                    // Cleared before the await, so a Dial during the lookup sends no rate from the
                    // previous number.
                    _callingRate = null;
                    // The search returns the rate, a 0 or 1 flag for _isA2A, and the blob, in that
                    // order. Any exception from the search or from reading them ends in the catch
                    // block.
                    var results = await _api.RateBlobSearchAsync(_phoneNumberUtil.FormatForDialing (_parsedNumber));
                    var rate = Convert.ToInt32(results[0]);
                    _isA2A = Convert.ToBoolean(Convert.ToInt32(results[1]));
                    _blob = results[2];

                    _callingRate = rate;
                    // _isA2A calls keep _callingRate set. A free call instead clears it, so no
                    // paid rate is forwarded.
                    if (_isA2A) {
                        CallingRateLabel.Text = StringExtension.T("Free", "Free");
                        TalkTimeLabel.Text = StringExtension.T("Unlimited", "Unlimited");
                        ((ImageView)DialButton.View).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.calls_phone_a2a));
                    }
                    else if (_user.FreeCallAvailable)
                    {
                        CallingRateLabel.Text = StringExtension.T("Free", "Free");
                        TalkTimeLabel.Text = string.Empty;
                        _callingRate = null;
                        ((ImageView)DialButton.View).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.calls_phone4));
                    }
                    else
                    {
                        CallingRateLabel.Text = C3Rate.FormatCallingRate(rate);
                        // Paid calls show the rate and the talk time the balance allows.
                        UpdateTalkTime(rate);
                        ((ImageView)DialButton.View).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.calls_phone4));
                    }
                    DialButton.Enabled = true;
                }
                catch (Exception e)
                {
                    logger.LogException(NLog.LogLevel.Debug, "UpdateCallingRateAsync", e);

                    CallingRateLabel.Text = _user.FreeCallAvailable ? StringExtension.T("Free", "Free") : string.Empty;
                    TalkTimeLabel.Text = string.Empty;
                    _callingRate = null;
                    ((ImageView)DialButton.View).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.calls_phone4));
                    // After a failed lookup, dialing stays possible only while a free call is
                    // available.
                    DialButton.Enabled = _user.FreeCallAvailable;
                }
            }
        }

        void UpdateTalkTime(int rate)
        {
            // Talk time is the balance divided by the rate, for example a balance of 500 at rate 5
            // gives 100.
            var minutes = _user.Balance / rate;
            TalkTimeLabel.Text = C3CallRecord.FormatTalkTime(minutes);
        }

        void AppendDigitToNumberDisplay(char nextDigit)
        {
            // The formatter keeps its own digit history, so feeding one digit returns the whole
            // formatted number.
            _nationalNumber += nextDigit;
            NumberLabel.Text = _formatter.InputDigit(nextDigit);
            DialCodeLabel.Text = _countryDialCode;
        }

        private void ResetNumberDisplay()
        {
            // The formatter cannot drop a digit, so it is cleared and fed every digit again.
            _formatter.Clear();
            // Stops one short so that the last InputDigit's return, the full formatted string,
            // becomes the label. An empty number leaves the label empty.
            for (var i = 0; i < _nationalNumber.Length - 1; i++) {
                _formatter.InputDigit(_nationalNumber[i]);
            }
            NumberLabel.Text = _nationalNumber.Length > 0 ? _formatter.InputDigit(_nationalNumber[_nationalNumber.Length - 1]) : string.Empty;
            DialCodeLabel.Text = _countryDialCode;
        }

        void ParseAndDetectRegionChange()
        {
            try {
                // An international prefix is read against the device locale, so "0044…" under a
                // region whose exit code is 00 yields country code 44.
                if (_nationalNumber.StartsWith("011") || _nationalNumber.StartsWith("00")) {
                    _parsedNumber = _phoneNumberUtil.Parse(_nationalNumber, StateHub.Instance.Device.LocaleCountryCode);
                }
                else {
                    // Otherwise the current dial code is prefixed and "ZZ" is passed as the
                    // region, so the "+" code alone decides the country, for example "1" and
                    // "2025550123" give "+12025550123".
                    _parsedNumber = _phoneNumberUtil.Parse("+" + _countryDialCode + _nationalNumber, "ZZ");
                }
            }
            catch (Exception) {
                // A failed parse, for example of empty digits, leaves _parsedNumber null, and the
                // region check below is skipped.
                _parsedNumber = null;
            }

            // Switches region when the parsed code differs from the shown one, or when no region
            // has been set yet.
            if (_parsedNumber != null && (_parsedNumber.CountryCode.ToString() != _countryDialCode || _regionForCurrentNumber == null))
            {
				// The user has entered a different country code
                _countryDialCode = _parsedNumber.CountryCode.ToString();
                _regionForCurrentNumber = _phoneNumberUtil.GetRegionCodeForNumber(_parsedNumber);
                // Code 1 with no single region falls back to "US" so the formatter still gets a
                // region.
                if (_countryDialCode == "1" && _regionForCurrentNumber == null)
                    _regionForCurrentNumber = "US";
                // The typed digits, including any 00/011 prefix and country code, are replaced by
                // the national significant digits (no formatting, no trunk prefix), so the dial
                // code and the number are not shown twice.
                _nationalNumber = _phoneNumberUtil.GetNationalSignificantNumber(_parsedNumber);
                // A fresh formatter for the new region, refed with the stripped digits.
                _formatter = new AsYouTypeFormatter(_regionForCurrentNumber);
                ResetNumberDisplay();
            }
        }

        void AcceptPastedNumberAndDetectRegionChange(PhoneNumber pastedNumber)
        {
            // A pasted number replaces the fields directly without reparsing. The formatter is
            // replaced only when the country code changes or no region is set.
            if (pastedNumber.CountryCode.ToString() != _countryDialCode || _regionForCurrentNumber == null)
            {
				// The pasted number is in a different country
                _countryDialCode = pastedNumber.CountryCode.ToString();
                _regionForCurrentNumber = _phoneNumberUtil.GetRegionCodeForNumber(pastedNumber);
                if (_countryDialCode == "1" && _regionForCurrentNumber == null)
                    _regionForCurrentNumber = "US";
                _formatter = new AsYouTypeFormatter(_regionForCurrentNumber);
            }

            _parsedNumber = pastedNumber;
            // Uses the numeric national number, so leading zeros that are not part of its value
            // are lost.
            _nationalNumber = _parsedNumber.NationalNumber.ToString();
            ResetNumberDisplay();
        }

        void OnCountrySelected(object sender, EventArgs args)
        {
            // The sender is ignored. The args must carry the chosen country.
            var c3Country = (args as C3CountryEventArgs).Country;
            _countryDialCode = c3Country.Prefix;
            _regionForCurrentNumber = c3Country.CountryCode;
            _nationalNumber = string.Empty;
            _formatter = new AsYouTypeFormatter(_regionForCurrentNumber);
            // The redraw empties the label first, so the rate step shows the Free or blank state.
            // The parse of empty digits then fails and leaves _parsedNumber null.
            ResetNumberDisplay();
            UpdateCallingRateAsync();
            ParseAndDetectRegionChange();
            // Clears the title bar because the typed number was discarded.
            SetTitleBarContent(string.Empty, string.Empty, false);
        }

        /// <summary>
        /// Runs synchronously. A match sets the contact, its phone type, the title bar and the
        /// backdrop. Otherwise it clears them.
        /// </summary>
        void MatchContactAsync()
        {
            if (StateHub.Instance.AddressBook == null) {
                return;
            }

            C3Contact contact;
            string phoneType;
            if (!string.IsNullOrEmpty(_nationalNumber)) {
                // Tries the national digits first, then with the dial code in front, for example
                // "2025550123" and then "12025550123".
                if (StateHub.Instance.AddressBook.MatchNumberToContactAndPhoneType(_nationalNumber, out contact, out phoneType) ||
                    StateHub.Instance.AddressBook.MatchNumberToContactAndPhoneType(_countryDialCode + _nationalNumber, out contact, out phoneType)) {
                    _contact = contact;
                    _phoneType = phoneType;
                    SetTitleBarContent(contact.GetName(), phoneType, true);
                    SetBackdrop(contact.GetAvatarOriginal());
                    return;
                }
            }

            _contact = null;
            _phoneType = string.Empty;
            SetBackdrop(null);

            // number entered is not a contact
            if (_parsedNumber != null) {
                SetTitleBarContent(StringExtension.T("Add Contact", "AddContact"), string.Empty, true);
            }
            else {
                SetTitleBarContent(string.Empty, string.Empty, false);
            }
        }

        void SetTitleBarContent(string title, string sideLabel, bool buttonEnabled)
        {
            ContactNameButton.SetTitle(title, UIControlState.Normal);
            PhoneTypeLabel.Text = sideLabel;
            ContactNameButton.Enabled = buttonEnabled;
        }

		async Task<string> GetLastDialedNumberAsync()
        {
            // if the call manager tells us the number, use that first. otherwise, get it from the database

            var lastDialed = StateHub.Instance.CallHub.LastDialedNumber;
            if (!string.IsNullOrEmpty(lastDialed))
            {
                return lastDialed;
            } else {
                var conn = StateHub.Instance.Database;
                // Takes the newest record by Time. The loop returns on its first item.
                var records = await conn.QueryAsync<C3CallRecord>("select * from C3CallRecord order by Time desc limit 1");
                foreach (var record in records) {
                    return record.PhoneNumber;
                }
                // With no records, Dial sees null and does nothing.
                return null;
            }
        }

        /// <summary>
        /// Contact id 0 offers a choice between a new contact and an existing one. The data
        /// dictionary can carry the number to attach.
        /// </summary>
        void OnContactAction(long contactId = 0, Dictionary<string, object> data = null)
        {
            if (contactId == 0)
            {
                Activity.SelectFromList(GetString(Resource.String.CallAddContactMsg), 
                    new string[] { GetString(Resource.String.CallAddContactOption1), GetString(Resource.String.CallAddContactOption2) }, 
                    (actionIndex) => {
                        switch (actionIndex) {
                        case 0:
                            // add number to a new contact, we may be called in other context and cannot use the "PerformSegue(DialPadVC.SEGUE)" version
                            if (data == null)
                                data = new Dictionary<string, object>();
                            data.Add("PhoneNumber", _phoneNumberUtil.FormatForDisplayNoSpace(_countryDialCode, _nationalNumber));
                            ContactHelper.CreateContact(Activity, data);
                            break;
                        case 1:
                            // The chosen contact comes back through OnContactResult with the
                            // SelectContact request code.
                            ContactHelper.SelectContact(Activity);
                            break;
                        }
                    });
            }
            else
            {
                // Opens the known contact for editing, passing along any number in data.
                ContactHelper.EditContact(Activity, contactId, data);
            }
        }

		public bool OnContactResult(int requestCode, Result resultCode, Intent data)
		{
			// A cancelled or failed result is reported as not handled.
			if (resultCode != Result.Ok)
				return false;

			// Creating or editing a contact brings it back, so the number is matched again to pick
			// up the contact. Selecting returns an existing contact's id, which is then opened for
			// editing with the number attached.
			if (requestCode == (int)ContactHelper.RequestCode.CreateContact || requestCode == (int)ContactHelper.RequestCode.EditContact) {
				MatchContactAsync (); // user has created/edited a contact
				return true;
			} else if (requestCode == (int)ContactHelper.RequestCode.SelectContact) { 	
				// add number to existing contact, we may be called in other context and cannot use the "PerformSegue(DialPadVC.SEGUE)" version
				int contactId = data.GetIntExtra("ContactId", 0);
				this.OnContactAction (contactId, new Dictionary<string, object> () {
					{	"PhoneNumber", _phoneNumberUtil.FormatForDisplayNoSpace(_countryDialCode, _nationalNumber) }
				});
				return true;
			}

			// Other request codes are left to other handlers.
			return false;
		}

        #endregion

        #region Controls
        [Outlet]
        NSLayoutConstraint BottomBarHeight { get; set; }
        [Outlet]
        UILabel CallingRateLabel { get; set; }
        [Outlet]
        UIButton ContactNameButton { get; set; }
        [Outlet]
        UIButton DialButton { get; set; }
        [Outlet]
        NSLayoutConstraint DialButtonHeight { get; set; }
        [Outlet]
        NSLayoutConstraint DialButtonWidth { get; set; }
        [Outlet]
        UILabel DialCodeLabel { get; set; }
        [Outlet]
        UILabel NumberLabel { get; set; }
        [Outlet]
        UILabel PhoneTypeLabel { get; set; }
        [Outlet]
        UILabel TalkTimeLabel { get; set; }
        [Outlet]
        NSLayoutConstraint VSpaceNavBarToNumberArea { get; set; }
        [Outlet]
        NSLayoutConstraint VSpaceNumbersToDialButton { get; set; }

        /// <summary>
        /// Opens the country picker. Its choice returns through OnCountrySelected.
        /// </summary>
        [Outlet]
        UIButton SelectCountryButton { get; set;}
        #endregion

        #region ActivityBase Overrides
        public override int GetLayoutIdentifier()
        {
            return Resource.Layout.DialPad;
        }

        /// <summary>
        /// Maps Android views onto the action methods. They are called with null sender and event,
        /// except the number keys, which need their sender.
        /// </summary>
        public override void SetupView(ViewGroup rootView)
        {
            base.SetupView(rootView);

            // Each key's Tag supplies the character appended in NumberKeyPressed, including pound
            // and star.
            var numberKeyIds = new int[] {
                Resource.Id.numbers_0,
                Resource.Id.numbers_button_1,
                Resource.Id.numbers_button_2,
                Resource.Id.numbers_button_3,

                Resource.Id.numbers_button_4,
                Resource.Id.numbers_button_5,
                Resource.Id.numbers_button_6,

                Resource.Id.numbers_button_7,
                Resource.Id.numbers_button_8,
                Resource.Id.numbers_button_9,

                Resource.Id.numbers_pound,
                Resource.Id.numbers_star,
            };

            foreach (var id in numberKeyIds) {
                // Number keys act on touch down.
                rootView.AddTouchDownHandler(id, OnNumberKeyPressed);
            }

            rootView.AddTouchDownHandler(Resource.Id.numbers_cancel, () => Close(null, null));

            DialButton.Click += (sender, args) => Dial(null, null);
            ContactNameButton.Click += (sender, args) => AddNumberOrOpenContact(null, null);
            // The picker gets ShowRate and KeepOpen set to false, plus the handler it calls with
            // the chosen country.
            SelectCountryButton.Click += (sender, args) => this.PerformSegueWithData("SelectCountry", new Dictionary<string, object>() {
				{"ShowRate", false},{"KeepOpen", false},
			}, new Dictionary<string,EventHandler>() {
				{"OnCountrySelected", OnCountrySelected}
			}, false);

            var numberDeleteButton = rootView.FindViewById<ImageButton>(Resource.Id.numbers_delete);
            numberDeleteButton.Click += (sender, e) => DeleteDigit(null, null);
            // A recognizer is built already in the Began state, so DeleteAllDigits' state check
            // passes on a long click.
            numberDeleteButton.LongClick += (sender, e) => DeleteAllDigits(new UILongPressGestureRecognizer { State = UIGestureRecognizerState.Began } );
        }

        void OnNumberKeyPressed(object sender, EventArgs evt)
        {
            // Wraps the native view so NumberKeyPressed can read its Tag as a character.
            NumberKeyPressed(WrapNativeWidget(sender as View), null);
        }

        #endregion
    }
}
