/*
 * Lists the caller IDs the user can present: row 0 is the system caller ID and each later row is
 * one of the user's own numbers, with a check on the one in use. The list is rebuilt from
 * StateHub.Instance.CurrentUser after the user info is fetched on every resume, so a number added
 * through AddPhoneNumberActivity appears on return. Tapping a row changes the user's caller ID
 * setting. Long-pressing a number confirms the deletion, deletes it through the user object and
 * reloads the list from the reply. In both the activity and the adapter, row n maps to
 * user.Numbers[n - 1].
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GenesisShared;
using Newtonsoft.Json.Linq;
using PhoneNumbers;

namespace Savvy.Android
{
	/// <summary>
	/// The caller ID: the system's or one of the user's verified numbers (tap a row to use it,
	/// long-press a number to delete it), and the way to add a number.
	/// </summary>
	[Activity (Label = "Caller ID", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]
	public class CallerIDActivity : C3Activity
	{
		private ListView _listView;

		public static void Start(Context context)
		{
			context.StartActivity (typeof (CallerIDActivity));
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.callerid_activity);
			this.SetupActionBar (Resource.String.Your_Caller_ID, true);

			_listView = FindViewById<ListView> (Resource.Id.callerid_listview);
			_listView.ItemClick += OnItemClick;
			_listView.ItemLongClick += OnItemLongClick;
			FindViewById<Button> (Resource.Id.add_another_number_button).Click += (sender, e) => AddPhoneNumberActivity.Start (this);
		}

		/// <summary>
		/// async void: OnResume returns before the fetch ends, and ShowNumbers runs only after the
		/// await, so on a first visit the list has no adapter until the data arrives.
		/// </summary>
		protected override async void OnResume ()
		{
			base.OnResume ();

			await StateHub.Instance.GetUserInfoAsync ();
			ShowNumbers ();
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				return true;
			}

			return base.OnOptionsItemSelected (item);
		}

		void ShowNumbers ()
		{
			_listView.Adapter = new CallerIDAdapter (this, StateHub.Instance.CurrentUser);
		}

		/// <summary>
		/// The first row is the system caller ID, the others the user's numbers.
		/// </summary>
		void OnItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			var user = StateHub.Instance.CurrentUser;
			// Position 0 turns the system caller ID on. Any other position picks a number, shifted
			// by one for the system row: position 2 sets Numbers[1].
			if (e.Position == 0) {
				user.UseSystemCallerID = true;
			} else {
				user.UserCallerID = user.Numbers [e.Position - 1].PhoneNumber;
			}
			// A new adapter is built so every check box is drawn again from the changed user.
			ShowNumbers ();
		}

		void OnItemLongClick (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			// The system caller ID row cannot be deleted.
			if (e.Position == 0) {
				return;
			}
			var user = StateHub.Instance.CurrentUser;
			var phone = user.Numbers [e.Position - 1];
			this.ConfirmAction (GetString (Resource.String.Delete), CallerIDAdapter.Format (phone.PhoneNumber), () => {
				// Deleting the number in use switches back to the system caller ID first.
				user.DeletePhoneNumber (phone, response => {
					// The "Numbers" array in the service reply replaces the user's list before the
					// adapter reads it again.
					user.ReloadNumbers (response ["Numbers"] as JArray);
					ShowNumbers ();
				}, (code, reason, message) => this.ShowMessage (GetString (Resource.String.error_alert_title), message));
			}, GetString (Resource.String.Delete), GetString (Resource.String.Cancel));
		}

		/// <summary>
		/// Items are the stored number strings. Row 0 gives null, which GetView takes as the system
		/// caller ID row.
		/// </summary>
		class CallerIDAdapter : BaseAdapter<string>
		{
			readonly Activity _context;
			readonly C3User _user;

			public CallerIDAdapter (Activity context, C3User user)
			{
				_context = context;
				_user = user;
			}

			/// <summary>
			/// Stored numbers have no "+", so one is added and the text is parsed with no default
			/// region, which makes the leading digits the country code. For example, "14155550100"
			/// becomes "+1 415-555-0100". Text that libphonenumber cannot parse throws.
			/// </summary>
			public static string Format (string number)
			{
				var util = PhoneNumberUtil.GetInstance ();
				return util.Format (util.Parse ("+" + number, null), PhoneNumberFormat.INTERNATIONAL);
			}

			public override string this [int position] {
				get { return position == 0 ? null : _user.Numbers [position - 1].PhoneNumber; }
			}

			public override int Count {
				// One extra row for the system caller ID, so a user with no numbers still gets one
				// row.
				get { return _user.Numbers.Count + 1; }
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				// Recycled rows are rebound in full because both the text and the check box are
				// set below.
				var view = convertView ?? _context.LayoutInflater.Inflate (Resource.Layout.simple_textview_checkbox, null);
				var number = this [position];
				view.FindViewById<TextView> (Resource.Id.simple_textview).Text = number == null
					? _context.GetString (Resource.String.Random_Savvy_number) : Format (number);
				// A number row is checked only while the system caller ID is off and the number
				// matches UserCallerID, so the system row and a number row are never checked
				// together.
				view.FindViewById<CheckBox> (Resource.Id.simple_Checkbox).Checked = number == null
					? _user.UseSystemCallerID : !_user.UseSystemCallerID && _user.UserCallerID == number;
				return view;
			}
		}
	}
}
