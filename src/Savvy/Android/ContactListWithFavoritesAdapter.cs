/*
 * Puts a header row and the rows of a favourites cursor ahead of the contact rows from
 * ContactListAdapter. With F favourites, position 0 is the header, positions 1 to F are favourites
 * cursor rows 0 to F-1, and later positions are base rows shifted by F+1. For example, with F = 3,
 * position 2 is favourite row 1 and position 4 is base row 0. Favourite rows are built with the
 * same NewView and BindView the base uses for its own cursor. The first base row gets an
 * all-contacts section label.
 */
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;

namespace Savvy.Android
{
    /// <summary>
    /// The contact list with the favourites first: a header row that opens the favourites picker,
    /// the starred contacts from the cursor the fragment passes, then all contacts.
    /// </summary>
    public class ContactListWithFavoritesAdapter : ContactListAdapter
    {
        private ICursor _favorites;

        public ContactListWithFavoritesAdapter(Context context, ICursor favorites)
            : base(context)
        {
            _favorites = favorites;
        }

        public override int Count
        {
            get { return 1 + _favorites.Count + base.Count; }
        }

        public override long GetItemId(int position)
        {
            if (position == 0)
                return -1;
            if (position > _favorites.Count)
                return base.GetItemId(position - 1 - _favorites.Count);
            _favorites.MoveToPosition(position - 1);
            // Column 0 of the favourites cursor holds the row id.
            return _favorites.GetLong(0);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
            {
                var header = LayoutInflater.From(Context).Inflate(Resource.Layout.contacts_favorite_view, parent, false);
                // A new header view and click handler are made on every call, since convertView is
                // never reused for row 0.
                header.Click += (sender, e) =>
                {
                    Helper.ToShowAddFavorites();
                    Helper.RefreshFavoritesData();
                    SelectContactsActivity.Start(Context);
                };
                return header;
            }
            if (position > _favorites.Count)
            {
                // null is passed instead of convertView, so a recycled header or favourite view is
                // never handed to the base adapter.
                var row = base.GetView(position - 1 - _favorites.Count, null, parent);
                if (position == _favorites.Count + 1)
                {
                    var sectionText = row.FindViewById<TextView>(Resource.Id.txtSection);
                    sectionText.Text = Context.GetString(Resource.String.contacts_allcontacts_btn);
                    sectionText.Visibility = ViewStates.Visible;
                }
                return row;
            }
            _favorites.MoveToPosition(position - 1);
            // Favourite rows are inflated new on each call and bound at the cursor row moved to
            // just above.
            var view = NewView(Context, _favorites, parent);
            BindView(view, Context, _favorites);
            return view;
        }
    }
}
