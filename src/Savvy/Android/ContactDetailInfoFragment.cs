/*
 * Builds the body of a contact's detail page from the contact passed in. It sets up an invite cell
 * whose visibility depends on whether the contact is a Savvy user, and a free-call cell. It adds a
 * phone list whose taps start a paid call, then email and address lists, each hidden when empty.
 * The phone rows get their parsed numbers and rates from ContactDetailPhoneAdapter. The invite
 * click and the free-call flow both read those values from the same Phone objects. The free-call
 * tap tries the phones in order and calls the first one that is a Savvy number.
 */
using System;
using PhoneNumbers;
using GenesisAndroid;
using Android.Net;
using Android.Content;
using Android.Provider;
using Android.Widget;
using GenesisShared;

namespace Savvy.Android
{
    public class ContactDetailInfoFragment : global::Android.App.Fragment
    {
        private C3Contact _contact;
        private Boolean _isSavvyUsers;

        public ContactDetailInfoFragment()
        {
        }
        public ContactDetailInfoFragment(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
        public ContactDetailInfoFragment(C3Contact contact)
            : base()
        {
            _contact = contact;
        }

        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ContactDetailInfoFragment, container, false);

            // invite friends
            var inviteCell = view.FindViewById<LinearLayout>(Resource.Id.invite_friends_cell);
            var inviteLogo = view.FindViewById<ImageView>(Resource.Id.invite_friends_Logo);
            // Only the logo's visibility is decided here. The invite cell's visibility is set
            // again further down, so the cell ends up Gone when IsSavvyUser is true and Visible
            // when it is false or null.
            if (_contact.IsSavvyUser != null)
                if (_contact.IsSavvyUser == true)
                {
                    inviteCell.Visibility = global::Android.Views.ViewStates.Gone;
                    inviteLogo.Visibility = global::Android.Views.ViewStates.Gone;
                }

            inviteCell.Click += (object sender, EventArgs e) =>
            {
                //load the InviteActiviry

                Intent intent = new Intent(this.Activity, typeof(InviteActivity));
                // The contact id travels as the "contactID" extra, so InviteActivity can tell
                // which contact to invite.
                intent.PutExtra("contactID", _contact.Id);
                this.Activity.StartActivity(intent);

            };

            //hide or show invite Cell and logo
            if (_contact.IsSavvyUser != null)
                if (!_contact.IsSavvyUser.Value) inviteCell.Visibility = global::Android.Views.ViewStates.Visible;else inviteCell.Visibility = global::Android.Views.ViewStates.Gone;

            else inviteCell.Visibility = global::Android.Views.ViewStates.Visible;

            var savvyFreeCallCell = view.FindViewById<LinearLayout>(Resource.Id.savvyFreeCallCell);
            var savvyCallLogo = view.FindViewById<ImageView>(Resource.Id.savvyFreeCallLogo);
            // The free-call cell and its logo are shown only when this helper reports the contact
            // id as a Savvy user. This check is separate from the IsSavvyUser flag used above.
            if (!Helper.CheckIsSavvyUserByContactID(_contact.Id))
            {
                savvyFreeCallCell.Visibility = global::Android.Views.ViewStates.Gone;
                savvyCallLogo.Visibility = global::Android.Views.ViewStates.Gone;
            }

            var phoneListView = view.FindViewById<ListView>(Resource.Id.contact_detail_phone_list_view);
            phoneListView.Adapter = new ContactDetailPhoneAdapter(this.Activity,
                                                                   _contact.Phones);
            // The phone list is given 0 here, while the email list gets a per-item total and the
            // address list a fixed 30.
            phoneListView.setListViewHeightBasedOnChildren(0);
            phoneListView.ItemClick += (object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
            {
                var contactDetailPhoneAdapter = (ContactDetailPhoneAdapter)phoneListView.Adapter;
                // The phone's Rate and ParsedNumber were filled in by the adapter when its row was
                // drawn. A rate of 0 means no rate was found.
                var phone = contactDetailPhoneAdapter.GetItem(e.Position);
                var phoneLabel = phone.GetLocalizedLabel(this.Resources);
                CallService.StartCalling(this.Activity, phone.Number, null, phone.ParsedNumber, phone.Rate, _contact, phoneLabel);

            };

            #region Free Call
            savvyFreeCallCell.Click += async delegate
            {
                bool executed = false;
                // Phones are tried in list order, and the break after a successful call means at
                // most one free call is started per tap.
                foreach (var phone in _contact.Phones)
                {
                    try
                    {
                        // Any failure for one phone, such as a null ParsedNumber or a failed
                        // lookup, is caught and logged below, and the loop moves on to the next
                        // phone.
                        bool isSavvy = await Helper.IsSavvyNumber(phone.ParsedNumber.NationalNumber.ToString());
                        if (isSavvy)
                        {
                            var phoneLabel = phone.GetLocalizedLabel(this.Resources);
                            var freeCallBlob = await Helper.GetFreeCallBlob(
                                PhoneNumbers.PhoneNumberUtil.GetInstance().FormatForDialing(phone.ParsedNumber)
                            );
                            // The trailing true and the blob returned for the dialing-formatted
                            // number mark this as a free call.
                            CallService.StartCalling(this.Activity, phone.Number, null, phone.ParsedNumber, phone.Rate, _contact, phoneLabel, true, freeCallBlob);
                            executed = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        NLog.LogManager.GetLogger("ContactDetailInfoFragment").ErrorException("FreeCall Error", ex);
                    }
                }
                // This runs when no phone was a Savvy number, when every attempt threw, or when
                // the contact has no phones.
                if (!executed)
                {
                    this.Activity.ShowMessage(this.GetString(Resource.String.no_free_savvy_number), this.GetString(Resource.String.call_cannot_be_left_empty), null, null);
                }
            };
            #endregion Free Call

            if (_contact.Emails.Length > 0)
            {
                var emailListView = view.FindViewById<ListView>(Resource.Id.contact_detail_email_list_view);
                emailListView.Adapter = new ContactDetailEmailAdapter(this.Activity,
                                                                      _contact.Emails);
                int oneItemSpace = 15; // The space on screen for one email item.
                // The total grows with the count. For example, 3 emails give 3 × 15 = 45.
                int listHeight = _contact.Emails.Length * oneItemSpace;
                emailListView.setListViewHeightBasedOnChildren(listHeight);
            }
            else
            {
                view.HideSubView(Resource.Id.contact_detail_email_list_view_holder);
            }

            if (_contact.Addresses.Length > 0)
            {
                var addressListView = view.FindViewById<ListView>(Resource.Id.contact_detail_address_list_view);
                addressListView.Adapter = new ContactDetailAddressAdapter(this.Activity,
                                                                      _contact.Addresses);
                int oneItemSpace = 30; // The space on screen for one address item.
                // Unlike the email list, the address value is not multiplied by the item count, so
                // 1 or 5 addresses both pass 30.
                addressListView.setListViewHeightBasedOnChildren(oneItemSpace);
            }
            else
            {
                view.HideSubView(Resource.Id.contact_detail_address_list_view_holder);
            }

            return view;
        }
    }
}
