/*
 * Shows one call record and its repeats, with either the linked address-book contact's fragments
 * or, for an unknown number, the number, its location, calling rate and an invite or Savvy row.
 * Start hands the record to the app, OnCreate takes it back, and LoadContactInfo builds the screen
 * from Record and its CachedContact. Menu actions toggle favorite or open the contact editor; the
 * editor's return triggers a reload.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using GenesisShared;

namespace Savvy.Android
{
	[Activity (Label = "Recent Detail", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]			
	public class RecentDetailActivity : C3Activity
	{
		/// <summary>
		/// The context must be an Activity whose Application is a SavvyApp, or a cast yields null
		/// and a call on it throws; the record goes through the app object, not the Intent.
		/// </summary>
		public static void Start(Context context, C3CallRecord record)
		{
			var intent = new Intent (context, typeof(RecentDetailActivity));
			var activity = (context as Activity);
			var app = (activity.Application as SavvyApp);
			app.RegisterActivityParameters(typeof(RecentDetailActivity), new Dictionary<string, object> {
				{ "Record", record }
			});
			context.StartActivity (intent);
		}

		#region parameters

		public C3CallRecord Record { get; set; }

		#endregion

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			var app = (Application as SavvyApp);
			// Must run before LoadContactInfo, which reads Record and finishes the activity when
			// it is still null.
			app.RetrieveActivityParameters (this);

			// Set our view from the "main" layout resource
			SetContentView (Resource.Layout.RecentDetail);

			LoadContactInfo ();

			this.SetupActionBar (Resource.String.RecentsTitle, true);
		}

		private IMenu _menu;

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			base.OnCreateOptionsMenu (menu);
			MenuInflater.Inflate (Resource.Menu.RecentDetail, menu);
			// Kept so SetupOptionsMenu can refresh the favorite icon and contact group later, for
			// example after a header save.
			_menu = menu;

			this.SetupOptionsMenu ();

			return true;
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			var contact = Record.CachedContact;
			switch (item.ItemId) {
			case Resource.Id.favorite:
				{
					var cid = Record.ContactId;
					if (cid == null) {
						break;
					}
					// The icon is picked from the value before the flip, so it shows the new
					// state: a non-favorite gets ic_favorite as it becomes a favorite.
					item.SetIcon (!contact.IsFavorite ? Resource.Drawable.ic_favorite : Resource.Drawable.ic_unfavorite);
					contact.IsFavorite = !contact.IsFavorite;
					break;
				}
			case global::Android.Resource.Id.Home:
				this.Finish ();
				break;
			case Resource.Id.edit:
				{
					var cid = Record.ContactId;
					if (cid == null) {
						break;
					}
					Record.CachedContact = null;
					ContactHelper.EditContact(this, (int)Record.ContactId.Value);
					break;
				}
			}
			return true;
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			if (resultCode != Result.Ok && requestCode != (int)ContactHelper.RequestCode.EditContact) {
				return;
			}
			switch (requestCode) {
			// An edit reloads the contact info, also when it was cancelled.
			// LoadContactInfo fetches the contact again, because the edit handler cleared the cache.
			case (int)ContactHelper.RequestCode.EditContact:
				{
					LoadContactInfo ();
					break;
				}
			}
		}

		/// <summary>
		/// Being async void, it returns to its caller at the Savvy-number await, before the invite
		/// or Savvy rows and the header are set up.
		/// </summary>
		private async void LoadContactInfo()
		{
			if (Record == null) {
				Finish ();
				return;
			}
			// The contact is looked up only when the record is linked and nothing is cached; a
			// cached contact is reused as it is.
			if (Record.ContactId != null && Record.CachedContact == null) {
				Record.CachedContact = StateHub.Instance.AddressBook.GetContactById ((long)Record.ContactId);
			}
			var recentEventContainer = FindViewById<LinearLayout> (Resource.Id.recent_event_container);
			// Cleared first because this method runs again after an edit or a header save; without
			// it, event rows would pile up.
			recentEventContainer.RemoveAllViews ();
			ViewGroup eventItem = AddEventItem (recentEventContainer, Record);

			if (Record.Repeats != null) {
				for (int i = 0; i < Record.Repeats.Count; i++) {
					var c = Record.Repeats [i];
					eventItem = AddEventItem (recentEventContainer, c);
				}
			}

			var infoContainer = FindViewById<FrameLayout> (Resource.Id.info_container);

			Fragment headerFragment;
			// A linked contact gets the contact header and info fragments; otherwise the record
			// header, the phone row and an invite or Savvy row are shown.
			if (Record.CachedContact != null) {
				headerFragment = new ContactDetailHeaderFragment (Record.CachedContact);
				infoContainer.RemoveAllViews ();
				var infoFragment = new ContactDetailInfoFragment (Record.CachedContact);
				FragmentManager.BeginTransaction ().Replace (Resource.Id.info_container, infoFragment).Commit ();
			} else {
				headerFragment = new RecentDetailHeaderFragment (Record);
				((RecentDetailHeaderFragment)headerFragment).OnSaveOver += HeaderFragment_SaveOver;
				// Inserted at index 0, so the phone row sits above the event rows.
				AddPhoneNumberItem (recentEventContainer, Record);
				var inviteContainer = FindViewById<LinearLayout> (Resource.Id.invite_container);
				var savvyContainer = FindViewById<LinearLayout> (Resource.Id.savvy_container);
				if (!String.IsNullOrEmpty (Record.PhoneNumber)) {
					var parsed = Record.ParsedNumber != null;
					var isSavvyNumber = false;
					if (parsed) {
						// Only a parsed number is checked, by its national number as text; an
						// unparsed number counts as not a Savvy number.
						isSavvyNumber = await Helper.IsSavvyNumber (Record.ParsedNumber.NationalNumber.ToString ());
					}
					if (isSavvyNumber) {
						// Stored for InviteContainer_Click, which reads the record from Helper
						// rather than from Record.
						Helper.RecordCache = Record;
						inviteContainer.Visibility = ViewStates.Visible;
						inviteContainer.Click += InviteContainer_Click;
						savvyContainer.Visibility = ViewStates.Gone;
					} else {
						inviteContainer.Visibility = ViewStates.Gone;
						savvyContainer.Visibility = ViewStates.Visible;
						savvyContainer.Click += SavvyContainer_Click;
					}
				} else {
					inviteContainer.Visibility = ViewStates.Gone;
					savvyContainer.Visibility = ViewStates.Gone;
				}
			}
			// For a parsed unknown number this runs only after the Savvy check completes, so the
			// header can appear after the rest of the screen.
			FragmentManager.BeginTransaction ().Replace (Resource.Id.header_container, headerFragment).Commit ();
		}

		private void SetupOptionsMenu ()
		{
			// Without a contact the favorite icon shows unfavorite and the contact menu group is
			// hidden.
			bool hasContact = Record.CachedContact != null;
			var menuFavorite = _menu.FindItem (Resource.Id.favorite);
			menuFavorite.SetIcon (hasContact && Record.CachedContact.IsFavorite ? Resource.Drawable.ic_favorite : Resource.Drawable.ic_unfavorite);

			_menu.SetGroupVisible (Resource.Id.contact, hasContact);
		}

		private ViewGroup AddEventItem (ViewGroup container, C3CallRecord r)
		{
			var eventItem = (ViewGroup)LayoutInflater.Inflate (Resource.Layout.RecentPagerDetailEventItem, container, false);
			var eventType = eventItem.FindViewById<TextView> (Resource.Id.event_type);
			var eventTime = eventItem.FindViewById<TextView> (Resource.Id.event_time);
			var eventDuration = eventItem.FindViewById<TextView> (Resource.Id.duration);

			eventType.Text = r.FormatEventString ();
			eventTime.Text = String.Format ("{0}, {1}", r.Time.ToShortTimeString(), r.Time.ToLongDateString());

			// A zero or negative duration removes the duration view from the layout instead of
			// showing an empty value.
			if (r.Duration > 0) {
				eventDuration.Text = r.FormatDurationString ();
			} else {
				eventItem.HideSubView (Resource.Id.duration);
			}

			container.AddView (eventItem);
			return eventItem;
		}

		private async void AddPhoneNumberItem (ViewGroup container, C3CallRecord r)
		{
			var phoneItem = LayoutInflater.Inflate (Resource.Layout.ContactDetailInfoEventItem, container, false);
			container.AddView (phoneItem, 0);
			var phoneNumberView = phoneItem.FindViewById<TextView> (Resource.Id.phone_number);
			var callNowView = phoneItem.FindViewById<ImageView> (Resource.Id.call_recent);

			String number;
			String pureNumber;

			// An empty number shows a placeholder text and gets no call click or rate lookup.
			if (String.IsNullOrEmpty (r.PhoneNumber)) {
				number = this.GetString (Resource.String.contact_no_number);
			} else {
				PhoneNumbers.PhoneNumberUtil phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance ();
				try {
					// The number is parsed once and the result is kept on the record; later calls
					// only format that parsed value.
					if (r.ParsedNumber == null) {
						r.ParsedNumber = phoneNumberUtil.ParseAndPolyFormat (r.PhoneNumber, out number, out pureNumber);
					} else {
						phoneNumberUtil.PolyFormat (r.ParsedNumber, out number, out pureNumber);
					}
				} catch (Exception) {
					number = r.PhoneNumber;
					pureNumber = PhoneNumbers.PhoneNumberUtil.Normalize (r.PhoneNumber);
				}

				phoneItem.Click += (object sender, EventArgs e) => {
					CallService.StartCalling (this, number, null, r.ParsedNumber);
				};

				CheckCallingRateAsync (container, pureNumber);
			}

			phoneNumberView.Text = number;

			// Neither lookup is awaited, so the location and rate views fill in whenever each
			// finishes.
			LocatePhoneNumberAsync (container, r);
		}

		private async void LocatePhoneNumberAsync(ViewGroup container, C3CallRecord r)
		{
			var typeView = container.FindViewById<TextView> (Resource.Id.phone_number_type);
			// Without a parsed number there is nothing to locate, so the type line is hidden.
			if (r.ParsedNumber == null) {
				typeView.Visibility = ViewStates.Gone;
				return;
			}
			typeView.Text = this.GetString (Resource.String.locating);
			try
			{
				var location = await PhoneNumbers.PhoneNumberUtil.GetInstance ().LocatePhoneNumber(r.ParsedNumber);
				typeView.Text = location;
			}
			catch(Exception) {
				// On failure the type view is removed from the container rather than left showing
				// the locating text.
				container.RemoveView (typeView);
			}
		}

		private async void CheckCallingRateAsync(ViewGroup container, string pureNumber)
		{
			var rateView = container.FindViewById<TextView> (Resource.Id.phone_rate);
			try {
				var api = new MagellanAPI();
				var rate = await api.RateSearchAsync(pureNumber, "USD");
				rateView.Text = C3Rate.FormatCallingRate(rate);
			}
			catch(Exception) {
				// Any exception from the rate search or its formatting leaves the rate line blank.
				rateView.Text = String.Empty;
			}
		}

		/// <summary>
		/// Runs when the record header raises OnSaveOver; the reload and menu refresh show any
		/// contact now linked to Record.
		/// </summary>
		void HeaderFragment_SaveOver ()
		{
			this.LoadContactInfo ();
			this.SetupOptionsMenu ();
		}

		async void InviteContainer_Click (object sender, EventArgs e)
		{
			// Uses the record stored by LoadContactInfo; its dialing number fetches a free-call
			// blob that is passed on to StartCalling.
			if (Helper.RecordCache != null) {
				var pnu = PhoneNumbers.PhoneNumberUtil.GetInstance ();
				var pureNumber = pnu.FormatForDialing (Helper.RecordCache.ParsedNumber);
				var blob = await Helper.GetFreeCallBlob (pureNumber);
				CallService.StartCalling (this, Helper.RecordCache.PhoneNumber, null, Helper.RecordCache.ParsedNumber, 0, null, null, true, blob);
			} else {
				this.ShowMessage (GetString (Resource.String.sorry), GetString (Resource.String.invite_fail));
			}
		}

		void SavvyContainer_Click (object sender, EventArgs e)
		{
			InviteActivity.Start(this, Record.PhoneNumber, -1);
		}
	}
}
