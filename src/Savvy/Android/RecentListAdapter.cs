/*
 * Binds an array of call records to recent-call rows in one of two modes: a normal mode that shows
 * the call time, and an edit mode that shows a checkbox per row. GetView fills the shared text,
 * then hands off to ShowContactInfo or ShowNonContactInfo depending on whether the record has a
 * contact id. In edit mode each checkbox writes its state into the record's IsFlagged and raises
 * ItemSelected. The flagged records therefore hold the selection state, and the owner learns of
 * each change through that callback.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using GenesisShared;
using Com.Refractored.Components;
using System.Collections.Generic;
using PhoneNumbers;
using GenesisAndroid;
using System;
using System.Globalization;
using Android.Graphics;

namespace Savvy.Android
{
    public class RecentListAdapter : BaseAdapter<C3CallRecord>
    {
        Context _context;
        C3CallRecord[] _items;
        bool IsEditStyle;
        Dictionary<string,CheckBox> checkboxList = new Dictionary<string, CheckBox>();
        /// <summary>
        /// Raised after any checkbox change writes IsFlagged, including the change caused by
        /// binding a row in edit mode.
        /// </summary>
        public Action ItemSelected;

        public RecentListAdapter(Context c, C3CallRecord[] callRecords, bool isEdit = false)
        {
            _context = c;
            _items = callRecords;
            IsEditStyle = isEdit;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override C3CallRecord this[int position]
        {
            get { return _items [position]; }
        }

        public override int Count
        {
            get { return _items.Length; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            CheckBox checkbox = null;
            convertView = null;

            if (convertView == null) 
            {
                convertView = LayoutInflater.From (_context).Inflate (Resource.Layout.recent_list_item, parent, false);
            }
            checkbox = convertView.FindViewById<CheckBox> (Resource.Id.select_checkbox);
            var item = _items [position];
            convertView.FindViewById<TextView>(Resource.Id.recent_title_txt).Text = item.FormatConsolidatedEventString ();

            var timeText = convertView.FindViewById<TextView> (Resource.Id.time_txt);
            if (IsEditStyle == false) {
                timeText.Text = FormatTimeString (item);
                timeText.Visibility = ViewStates.Visible;
                if (checkbox != null) {
                    checkbox.Visibility = ViewStates.Gone;
                }
            } else {
                timeText.Visibility = ViewStates.Gone;
                // Edit mode assumes the layout has the checkbox; only the normal branch checks it
                // for null.
                checkbox.Visibility = ViewStates.Visible;
                // The position is stored as a string tag because OnCheckBoxSelect is one handler
                // shared by every row, and it needs the position to find the record.
                checkbox.Tag = position.ToString();
                // Removing before adding keeps a single subscription on a checkbox that is bound
                // again.
                checkbox.CheckedChange -= OnCheckBoxSelect;
                checkbox.CheckedChange += OnCheckBoxSelect;
                // Setting Checked after the handler is attached raises OnCheckBoxSelect, which
                // writes the same value back and calls ItemSelected.
                checkbox.Checked = _items [position].IsFlagged;
            }

            if (!item.ContactId.HasValue) {
                ShowNonContactInfo (item, convertView);
            } else {
                ShowContactInfo (item, convertView);
            }
            return convertView;
        }

        private void OnCheckBoxSelect(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            CheckBox current = sender as CheckBox;
            // The tag set in GetView maps back to the record, e.g. tag "3" updates _items[3].
            var currentItem = _items[Convert.ToInt32(current.Tag.ToString())];
            if (currentItem != null)
            {
                currentItem.IsFlagged = e.IsChecked;
                if(ItemSelected!=null)
                {
                    ItemSelected();
                }
            }
        }

        private void ChangeCheckBoxSelect()
        {
            for(int i = 0; i<checkboxList.Count ; i ++)
            {
                checkboxList[_items[i].ContactId.ToString()].Checked = _items[i].IsFlagged;
            }
        }

        private string FormatTimeString (C3CallRecord record)
        {

            var time = record.Time;
            // Calls from today show the short time. Older calls show only the abbreviated weekday
            // in the device locale; e.g. a Monday call reads as entry 1 of AbbreviatedDayNames,
            // such as "Mon" in English.
            if (time.Date == DateTime.Now.Date) {
                return record.Time.ToShortTimeString ();
            } else {
                var cultureInfo = new CultureInfo (StateHub.Instance.Device.LocaleLanguageCode);
                var dateTimeFormat = cultureInfo.DateTimeFormat;
                string dayOfTheWeek = dateTimeFormat.AbbreviatedDayNames [(int)record.Time.DayOfWeek];
                return dayOfTheWeek;
            }
        }

        void ShowNonContactInfo (C3CallRecord record, View rootView)
        {
            var nameText = rootView.FindViewById<TextView> (Resource.Id.contact_name_txt);

            var avatarView = rootView.FindViewById<AvatarView>(Resource.Id.contact_item_avatar);
            var starIcon = rootView.FindViewById<ImageView>(Resource.Id.startIco);
            
            if (!string.IsNullOrEmpty(record.PhoneNumber))
            {
                var phoneUtil = PhoneNumberUtil.GetInstance();

                // The parsed number is cached on the record, so a record is parsed once when
                // parsing succeeds; a failed parse stays null and is tried again on the next bind.
                if (record.ParsedNumber == null)
                {
                    try
                    {
                        // A "+" is prepended and no default region is given, so the stored digits
                        // must start with a country code to parse.
                        record.ParsedNumber = phoneUtil.Parse("+" + record.PhoneNumber, null);
                    }
                    catch (Exception)
                    { }
                }

                if (record.ParsedNumber == null)
                {
                    // If parsing failed, the raw digits are shown unchanged.
                    nameText.Text = record.PhoneNumber;
                }
                else
                {
                    nameText.Text = phoneUtil.FormatForDisplay(record.ParsedNumber);
                }
            }
            else
            {
                nameText.Text = _context.Resources.GetString(Resource.String.unknownButton);
            }

            // A non-empty A2AName overrides the number or the unknown label, and the same test
            // shows the star icon.
            if (!string.IsNullOrEmpty(record.A2AName))
            {
                nameText.Text = record.A2AName;
            }
            
            avatarView.UseDefaultAvatar();
            starIcon.Visibility = !string.IsNullOrEmpty(record.A2AName) ? ViewStates.Visible : ViewStates.Gone;
        }

        void ShowContactInfo (C3CallRecord record, View rootView)
        {
            var nameText = rootView.FindViewById<TextView> (Resource.Id.contact_name_txt);
            var avatarView = rootView.FindViewById<AvatarView>(Resource.Id.contact_item_avatar);
            var starIcon = rootView.FindViewById<ImageView>(Resource.Id.startIco);
            
            if (record.CachedContact == null && record.ContactId.HasValue)
            {
                // The contact lookup is cached on the record, so later binds of the row skip it.
                record.CachedContact = C3Contact.WithContactId(record.ContactId.Value);
            }
            
            // If no contact is found, the name and avatar keep whatever the inflated layout holds.
            if (record.CachedContact != null)
            {
                nameText.Text = record.CachedContact.GetName();
                avatarView.SetData(record.CachedContact);
            }
            // ContactId.Value relies on GetView calling this only for records that have a contact
            // id.
            starIcon.Visibility = Helper.CheckIsSavvyUserByContactID(record.ContactId.Value) ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
