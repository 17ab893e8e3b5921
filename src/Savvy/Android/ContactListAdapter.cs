using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;

namespace Savvy.Android
{
    /// <summary>
    /// Contact rows over the provider's cursor, kept to the rows the shared filter lets through:
    /// avatar or initials, name, the Savvy-user marker and, in multi-selection, a check box that
    /// carries the name. Row ids are contact ids.
    /// </summary>
    public class ContactListAdapter : CursorAdapter
    {
        private List<string[]> _contactDataList;
        // In the favourites picker the checks are the shared favourites map, which the picker saves.
        private Dictionary<int, bool> _checks = Helper.SavvyFilter.SearchFilters == ContactListFilters.SearchFilter.AllFavorites ? Helper.FavoritesData : new Dictionary<int, bool>();

        public ContactListAdapter(Context context)
            : base(context, null, false)
        {
        }

        public event Action OnItemChecked;

        /// <summary>
        /// The filtered copy comes out in reverse, so it is ordered by display name (column 1) again.
        /// </summary>
        public override ICursor SwapCursor(ICursor newCursor)
        {
            return base.SwapCursor(CursorHelper.CreateCursorWithFilter(newCursor, Helper.SavvyFilter, ref _contactDataList, 1));
        }

        public int GetSelectCount()
        {
            return GetSelectContactIDs().Count;
        }

        public List<int> GetSelectContactIDs()
        {
            return _checks.Where(check => check.Value).Select(check => check.Key).ToList();
        }

        public void SetAllCheckBox(bool check)
        {
            for (Cursor.MoveToPosition(-1); Cursor.MoveToNext();)
                _checks[Cursor.GetInt(0)] = check;
        }

        public override View NewView(Context context, ICursor cursor, ViewGroup parent)
        {
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.contacts_listview_item, parent, false);
            var checkBox = view.FindViewById<CheckBox>(Resource.Id.contact_list_item_checkbox);
            checkBox.Click += (sender, e) =>
            {
                _checks[((RowTag)checkBox.Tag).ContactId] = checkBox.Checked;
                if (OnItemChecked != null)
                    OnItemChecked();
            };
            return view;
        }

        public override void BindView(View view, Context context, ICursor cursor)
        {
            int contactId = cursor.GetInt(cursor.GetColumnIndex("_id"));
            string name = cursor.GetString(cursor.GetColumnIndex("display_name"));
            bool multiSelection = Helper.SavvyFilter.ItemSelection == ContactListFilters.ItemSelections.ToggleMultiSelection;

            var nameText = view.FindViewById<TextView>(Resource.Id.contact_name_txt);
            nameText.Text = name;
            nameText.Visibility = multiSelection ? ViewStates.Gone : ViewStates.Visible;
            var checkBox = view.FindViewById<CheckBox>(Resource.Id.contact_list_item_checkbox);
            checkBox.Visibility = multiSelection ? ViewStates.Visible : ViewStates.Gone;
            checkBox.Text = name;
            checkBox.Tag = new RowTag { ContactId = contactId };
            checkBox.Checked = _checks.ContainsKey(contactId) && _checks[contactId];

            var initials = Helper.GetInitialsByStr(name, cursor.GetString(cursor.GetColumnIndex("display_name_alt")));
            view.FindViewById<AvatarView>(Resource.Id.contact_item_avatar).SetData(initials, cursor.GetString(cursor.GetColumnIndex("photo_thumb_uri")));
            view.FindViewById(Resource.Id.savvyIndicator).Visibility = Helper.CheckIsSavvyUserByContactID(contactId) ? ViewStates.Visible : ViewStates.Gone;
        }

        private class RowTag : Java.Lang.Object
        {
            public int ContactId;
        }
    }
}
