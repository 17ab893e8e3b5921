// Part of the host: the phone's own contacts app, which writes to the contacts provider the way
// a real contacts app does (a raw contact, then its data rows).
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Provider;
using Uri = Android.Net.Uri;

namespace AndroidHost
{
    public sealed class ContactsApp
    {
        static readonly Uri RawContacts = Uri.Parse("content://com.android.contacts/raw_contacts");
        static readonly Uri Data = Uri.Parse("content://com.android.contacts/data");
        readonly ContentResolver _resolver;
        internal ContactsApp(ContentResolver resolver) { _resolver = resolver; }

        void AddRow(long rawContactId, string mimetype, string data1, int type = 0)
        {
            if (string.IsNullOrWhiteSpace(data1)) return;
            var values = new ContentValues();
            values.Put("raw_contact_id", rawContactId);
            values.Put("mimetype", "vnd.android.cursor.item/" + mimetype);
            values.Put("data1", data1.Trim());
            if (type != 0) values.Put("data2", type);
            _resolver.Insert(Data, values);
        }

        /// <summary>A new contact with its numbers (the first mobile, the others home), e-mails and address; returns its id.</summary>
        public long AddContact(string name, IEnumerable<string> numbers, IEnumerable<string> emails, string address = null) =>
            Providers.AddContact(_resolver, name,
                numbers.Where(n => !string.IsNullOrWhiteSpace(n)).Select((n, i) => (i == 0 ? PhoneDataKind.Mobile : PhoneDataKind.Home, n.Trim())),
                emails.Where(e => !string.IsNullOrWhiteSpace(e)), string.IsNullOrWhiteSpace(address) ? null : new[] { address });

        /// <summary>Renames the contact and adds the number and e-mail when they are new to it.</summary>
        public long EditContact(long id, string name, string number, string email)
        {
            var (current, details) = Describe(id);
            if (!string.IsNullOrWhiteSpace(name) && name != current)
            {
                var values = new ContentValues();
                values.Put("data1", name.Trim());
                _resolver.Update(Data, values, "raw_contact_id=? AND mimetype='vnd.android.cursor.item/name'", new[] { id.ToString() });
            }
            if (!details.Contains(number?.Trim())) AddRow(id, "phone_v2", number, 2);
            if (!details.Contains(email?.Trim())) AddRow(id, "email_v2", email, 1);
            return id;
        }

        /// <summary>The contact's name and the data1 of its other rows (numbers, e-mails, addresses).</summary>
        public (string name, List<string> details) Describe(long id)
        {
            string name = null;
            var details = new List<string>();
            var cursor = _resolver.Query(Data, null, "contact_id=?", new[] { id.ToString() }, null);
            try
            {
                while (cursor.MoveToNext())
                {
                    var value = cursor.GetString(cursor.GetColumnIndex("data1"));
                    if (cursor.GetString(cursor.GetColumnIndex("mimetype")).EndsWith("/name")) name = value; else details.Add(value);
                }
            }
            finally { cursor.Close(); }
            return (name, details);
        }
    }

    public sealed partial class Phone
    {
        ContactsApp _contacts;
        /// <summary>The phone's own contacts app.</summary>
        public ContactsApp Contacts => _contacts ?? (_contacts = new ContactsApp(ContentResolver));
    }
}
