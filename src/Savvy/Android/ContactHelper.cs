/*
 * Helpers for opening the system contact insert and edit screens and the app's contact picker with
 * a request code, and for matching contacts by hashed phone numbers. The launch methods build an
 * Intent, copy optional phone and name values into extras, and hand it to the Activity or Fragment
 * passed as context. The result then comes back to that caller's OnActivityResult under the
 * RequestCode value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Provider;
using Android.Text;
using GenesisAndroid;
using GenesisShared;

namespace Savvy.Android 
{
    public static class ContactHelper
    {
        /// <summary>
        /// These values are sent as request codes, and InviteActivity's OnActivityResult acts on
        /// CreateContact and EditContact.
        /// </summary>
        public enum RequestCode
        {
            CreateContact = 1,
            EditContact = 2,
            SelectContact = 3
        };

        /// <summary>
        /// Only the keys "PhoneNumber" and "ContactName" are copied, to the extras "phone" and
        /// "name". Their values are cast to string, so a value of another type throws
        /// InvalidCastException. A null dictionary leaves the intent unchanged.
        /// </summary>
        static Intent AppendDataToIntent(Intent intent, Dictionary<string, object> data)
        {
            if (data != null)
            {
                object data1, data2;

                if (data.TryGetValue("PhoneNumber", out data1))
                    intent.PutExtra("phone", (string)data1);


                if (data.TryGetValue("ContactName", out data2))
                    intent.PutExtra("name", (string)data2);
            }
            return intent;
        }

        /// <summary>
        /// A context that is neither an Activity nor a Fragment is ignored and nothing is started.
        /// </summary>
        static void StartActivityForResult(object context, Intent intent, int requestCode)
        {
            if (context is Activity)
                (context as Activity).StartActivityForResult(intent, requestCode);
            else if (context  is global::Android.App.Fragment)
                (context  as global::Android.App.Fragment).StartActivityForResult(intent, requestCode);
        }


        /// <summary>
        /// Numbers whose hash comes back null or empty are skipped. The same list is stored on the
        /// contact, where CheckContactHashNumber later reads it.
        /// </summary>
        public static List<string> GetPhonesHashDataWithContact(C3Contact contact)
        {
            var hashPhones = new List<string>();
            foreach (var phone in contact.Phones)
            {
                var number = Helper.GenerateHashForNumber(phone.Number);
                if (!string.IsNullOrEmpty(number))
                    hashPhones.Add(number);
            }
            contact.HashPhoneNumbers = hashPhones;
            return hashPhones;
        }

        /// <summary>
        /// Returns true when any given hash appears in the contact's stored hashes. A contact with
        /// no stored hashes gives false, and the loop runs through every hash even after a match.
        /// </summary>
        public static bool CheckContactHashNumber(C3Contact contact, List<string> hashes)
        {
            var check = false;
            if (contact.HashPhoneNumbers != null)
            foreach (var hash in hashes)
            {
                var checkHash = contact.HashPhoneNumbers.Find(op => op.Equals(hash));
                if (checkHash != null)
                    check = true;
            }
            return check;
        }

        public static void CreateContact(object context, Dictionary<string, object> initData = null)
        {
            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetType(ContactsContract.Contacts.ContentType);
            intent.PutExtra("finishActivityOnSaveCompleted", true);
            intent = AppendDataToIntent(intent, initData);
            StartActivityForResult(context, intent, (int)RequestCode.CreateContact);
        }

        public static void EditContact(object context, long contactId, Dictionary<string, object> initData = null)
        {
            Uri uri = Uri.WithAppendedPath(ContactsContract.Contacts.ContentUri, contactId.ToString());
            Intent intent = new Intent(Intent.ActionEdit, uri);
            intent.PutExtra("finishActivityOnSaveCompleted", true);
            intent = AppendDataToIntent(intent, initData);
            Helper.RefreshContactList = true;
            StartActivityForResult(context, intent, (int)RequestCode.EditContact);
        }

        public static void SelectContact(Activity context)
        {
            Helper.ToShowFavorite();
            StartActivityForResult(context, new Intent(context, typeof(SelectContactsActivity)), (int)RequestCode.SelectContact);
        }

        /// <summary>
        /// Does nothing for a null id or for a contact without phones. Otherwise it passes all of
        /// the contact's numbers to C3CallRecord.UpdatePhoneNumbersToContact.
        /// </summary>
        public static async Task UpdateRecent(long? contactId)
        {
            if (contactId.HasValue)
            {
                var contact = StateHub.Instance.AddressBook.GetContactById(contactId.Value);

                var phones = contact.Phones;
                if ((phones != null) && (phones.Length > 0))
                {
                    var numbers = new List<string>();
                    foreach (var phone in phones)
                        numbers.Add(phone.Number);
                    await C3CallRecord.UpdatePhoneNumbersToContact(contactId.Value, numbers);
                }
            }
        }
    }
}
