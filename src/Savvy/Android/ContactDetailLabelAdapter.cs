/*
 * Binds an array of contact detail items to list rows that each show a value and its type label.
 * The caller supplies the row layout, the two text view ids, and two functions that pull the texts
 * out of an item. The generic adapter does all the binding. The email and address adapters only
 * fix those arguments for C3Contact.Email and C3Contact.Address.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using GenesisAndroid;

namespace Savvy.Android
{
    /// <summary>
    /// Rows of a contact's detail that show a value with its localized type label (e-mails,
    /// addresses).
    /// </summary>
    class ContactDetailLabelAdapter<T> : ArrayAdapter<T>
    {
        private int _layout, _valueId, _labelId;
        private Func<T, string> _value, _label;

        public ContactDetailLabelAdapter(Context c, T[] items, int layout, int valueId, int labelId, Func<T, string> value, Func<T, string> label)
                : base(c, 0, items)
        {
            _layout = layout;
            _valueId = valueId;
            _labelId = labelId;
            _value = value;
            _label = label;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = LayoutInflater.From(Context).Inflate(_layout, parent, false);
            var item = GetItem(position);
            convertView.FindViewById<TextView>(_valueId).Text = _value(item);
            convertView.FindViewById<TextView>(_labelId).Text = _label(item);
            return convertView;
        }
    }

    class ContactDetailEmailAdapter : ContactDetailLabelAdapter<C3Contact.Email>
    {
        public ContactDetailEmailAdapter(Context c, C3Contact.Email[] emails)
                : base(c, emails, Resource.Layout.contact_detail_email_item, Resource.Id.emailAddressLabel, Resource.Id.emailTypeLabel, email => email.Address, email => email.GetLocalizedLabel(c.Resources)) { }
    }

    class ContactDetailAddressAdapter : ContactDetailLabelAdapter<C3Contact.Address>
    {
        public ContactDetailAddressAdapter(Context c, C3Contact.Address[] addresses)
                : base(c, addresses, Resource.Layout.contact_detail_address_item, Resource.Id.formattedAddressLabel, Resource.Id.addressTypeLabel, address => address.FormattedAddress, address => address.GetLocalizedLabel(c.Resources)) { }
    }
}
