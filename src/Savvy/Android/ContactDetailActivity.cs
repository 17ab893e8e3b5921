/*
 * Shows one contact from the app's address book, chosen by the ContactId extra that Start puts in
 * the intent. It fills the header and info containers with fragments built for that contact. The
 * favourite action flips the flag on the loaded contact, stores it in the address book and swaps
 * the star icon. The edit action hands off to ContactHelper.EditContact, whose result comes back
 * in OnActivityResult. After a successful edit the contact is reloaded into new fragments, its
 * recent calls are updated, and only then are listeners told.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using GenesisAndroid;
using GenesisShared;

namespace Savvy.Android
{
	/// <summary>
	/// One contact: the header and info fragments, with favourite and edit in the action bar.
	/// </summary>
	[Activity (Label = "Contact Detail", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]
	public class ContactDetailActivity : C3Activity
	{
		/// <summary>
		/// Raised with the contact's id after the contact was edited.
		/// </summary>
		public static Action<int> OnContactChanged;

		public static void Start(Activity activity, int contactId)
		{
			var intent = new Intent (activity, typeof(ContactDetailActivity));
			intent.PutExtra ("ContactId", contactId);
			activity.StartActivity (intent);
		}

		private C3Contact _contact;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.contact_detail_layout);
			LoadContact ();
			this.SetupActionBar ();
		}

		private void LoadContact ()
		{
			// The id is -1 when the intent carries no ContactId extra.
			_contact = StateHub.Instance.AddressBook.GetContactById (Intent.GetIntExtra ("ContactId", -1));
			// Replace rather than Add, so a reload after an edit swaps in new fragments instead of
			// stacking them on the old ones.
			FragmentManager.BeginTransaction ()
				.Replace (Resource.Id.header_container, new ContactDetailHeaderFragment (_contact))
				.Replace (Resource.Id.info_container, new ContactDetailInfoFragment (_contact))
				.Commit ();
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			base.OnCreateOptionsMenu (menu);
			MenuInflater.Inflate (Resource.Menu.RecentDetail, menu);
			// The star is drawn from the flag that LoadContact read, which must already have run
			// in OnCreate.
			menu.FindItem (Resource.Id.favorite).SetIcon (_contact.IsFavorite ? Resource.Drawable.ic_favorite : Resource.Drawable.ic_unfavorite);
			return true;
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case Resource.Id.favorite:
				// Order: flip the in-memory flag, store it in the address book, then redraw the
				// icon from the new value.
				_contact.IsFavorite = !_contact.IsFavorite;
				StateHub.Instance.AddressBook.SetFavoriteByContactId (_contact.Id, _contact.IsFavorite);
				item.SetIcon (_contact.IsFavorite ? Resource.Drawable.ic_favorite : Resource.Drawable.ic_unfavorite);
				break;
			case Resource.Id.edit:
				ContactHelper.EditContact (this, _contact.Id);
				break;
			case global::Android.Resource.Id.Home:
				Finish ();
				break;
			}
			// Returns true for every item, so the base class never handles a menu choice.
			return true;
		}

		/// <summary>
		/// After an edit the contact is read again, its recent calls are linked to its numbers, and
		/// OnContactChanged is raised.
		/// </summary>
		protected override async void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			// A cancelled edit or any other request's result leaves the screen as it is.
			if (resultCode != Result.Ok || requestCode != (int)ContactHelper.RequestCode.EditContact) {
				return;
			}
			LoadContact ();
			await ContactHelper.UpdateRecent (_contact.Id);
			// OnContactChanged is a plain static delegate, so it may have no subscriber, and
			// assigning to it replaces any earlier one.
			if (OnContactChanged != null) {
				OnContactChanged ((int)_contact.Id);
			}
		}
	}
}
