using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using GenesisShared;
using PhoneNumbers;

namespace Savvy.Android
{
	/// <summary>
	/// Header of a call's detail for a caller who is not a contact: the number (or the app user's
	/// name) and the button that saves the number as a contact in the phone's contacts editor.
	/// OnSaveOver is raised once the new contact is linked to the calls of that number.
	/// </summary>
	public class RecentDetailHeaderFragment : Fragment
	{
		private C3CallRecord _record;

		public event Action OnSaveOver;

		public RecentDetailHeaderFragment (C3CallRecord record)
		{
			_record = record;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.recent_detail_header_non_contact, container, false);
			view.FindViewById<AvatarView> (Resource.Id.avatar_view).UseDefaultAvatar ();

			string number = null;
			if (!String.IsNullOrEmpty (_record.PhoneNumber)) {
				number = _record.ParsedNumber != null ? PhoneNumberUtil.GetInstance ().FormatForDisplay (_record.ParsedNumber) : _record.PhoneNumber;
			}
			var name = !String.IsNullOrEmpty (_record.A2AName) ? _record.A2AName : number;
			view.FindViewById<TextView> (Resource.Id.displayName).Text = name ?? GetString (Resource.String.unknownButton);
			view.FindViewById (Resource.Id.startIco).Visibility = !String.IsNullOrEmpty (_record.A2AName) ? ViewStates.Visible : ViewStates.Gone;

			var addContact = view.FindViewById<Button> (Resource.Id.add_contact_button);
			if (number == null) {
				addContact.Visibility = ViewStates.Gone;
			} else {
				addContact.Click += (sender, e) => ContactHelper.CreateContact (this, new Dictionary<string, object> {
					{ "PhoneNumber", number },
					{ "ContactName", _record.A2AName }
				});
			}
			return view;
		}

		/// <summary>
		/// The contacts editor answers with the new contact's URI, whose last segment is its id.
		/// </summary>
		public override async void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			if (requestCode != (int)ContactHelper.RequestCode.CreateContact || resultCode != Result.Ok || data == null || data.Data == null) {
				return;
			}
			var contactId = long.Parse (data.Data.LastPathSegment);
			await ContactHelper.UpdateRecent (contactId);
			_record.ContactId = contactId;
			_record.CachedContact = null;
			if (OnSaveOver != null) {
				OnSaveOver ();
			}
		}
	}
}
