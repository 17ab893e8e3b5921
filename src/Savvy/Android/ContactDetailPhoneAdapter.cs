/*
 * Fills the contact-detail phone list. Each row shows a formatted number, a localized label and,
 * when one is found, a calling rate. GetView parses the number once and caches the parsed form on
 * the Phone, then starts an asynchronous rate lookup keyed by the normalized number. The lookup
 * writes the rate back onto the Phone for the call code. It updates the row's text only if the row
 * still shows that number.
 */
using System;
using System.Collections.Generic;
using PhoneNumbers;
using GenesisAndroid;
using Android.Net;
using Android.Content;
using Android.Provider;
using Android.Widget;
using System.Threading.Tasks;
using Android.Views;
using GenesisShared;

namespace Savvy.Android
{
    class ContactDetailPhoneAdapter : ArrayAdapter<C3Contact.Phone>
    {

        private Dictionary<string, List<TextView>> _rateSearchWaitList;

        public ContactDetailPhoneAdapter(Context c, C3Contact.Phone[] phones)
                : base(c, 0, phones)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Rows are reused. Every field is set on each call; the rate is cleared and written
            // after a successful lookup, only while the row still shows the looked-up number.
            if (convertView == null)
            {
                convertView = LayoutInflater.From(this.Context).
                                Inflate(Resource.Layout.ContactDetailPhoneCell, parent, false);
            }

            C3Contact.Phone phone = base.GetItem(position);
            global::Android.Widget.TextView phoneText = convertView.FindViewById<TextView>(Resource.Id.contact_detail_phone_text);
            global::Android.Widget.TextView classText = convertView.FindViewById<TextView>(Resource.Id.contact_detail_class_text);
            global::Android.Widget.TextView rateText = convertView.FindViewById<TextView>(Resource.Id.contact_detail_rate_box);
            string formattedNumber = string.Empty;
            string normalizedNumber = string.Empty;
            // A number is parsed only the first time. The parsed form is saved on the Phone, so
            // later calls and the call code reuse it.
            try
            {
                var util = PhoneNumberUtil.GetInstance();
                if (phone.ParsedNumber == null)
                    phone.ParsedNumber = util.ParseAndPolyFormat(phone.Number, out formattedNumber, out normalizedNumber);
                else
                    util.PolyFormat(phone.ParsedNumber, out formattedNumber, out normalizedNumber);
            }
            catch (Exception)
            {
                // If parsing or formatting throws, the raw number is shown as it is and a
                // normalized copy still serves as the lookup key.
                formattedNumber = phone.Number;
                normalizedNumber = PhoneNumberUtil.Normalize(phone.Number);
            }
            phoneText.Text = formattedNumber;
            classText.Text = phone.GetLocalizedLabel(this.Context.Resources);
            rateText.Text = string.Empty;
            // The Tag marks which number this reused row shows now, so a slow lookup for an
            // earlier number can tell that it is stale.
            rateText.Tag = normalizedNumber;
            // The lookup is not awaited, so the row is returned at once and the rate appears once
            // the lookup finishes.
            UpdateRateAsync(phone, normalizedNumber, rateText);
            return convertView;
        }

        private async Task UpdateRateAsync(C3Contact.Phone phone, string pureNumber, TextView rateTextView)
        {
            int? fetchedRate = await StateHub.Instance.Store.LookUpRateAsync(pureNumber);
            // No rate is stored as 0 so the call code always has a value. The text view then stays
            // empty.
            phone.Rate = fetchedRate == null ? 0 : (int)fetchedRate;

            // Suppose row A asks for number X and is then reused for Y. Its Tag is now Y, so X's
            // result is not written into it, though X's Phone still gets its Rate.
            if (fetchedRate == null || rateTextView.Tag.ToString() != pureNumber)
                return;

            rateTextView.Text = C3Rate.FormatCallingRate((int)fetchedRate, false);
        }
    }
}
