/*
 * Shows the address-book contacts marked as Savvy users, sorted by display name, in a list sized
 * to its full content height. Alongside the fragment sit a list-row layout that reflects its
 * checked state in its drawables, small holder types, and a static Helper. Helper keeps
 * process-wide state shared between screens: the active contact filter with a one-step undo, a
 * favorites lookup, verification-screen values and recent-call data. It also offers utilities for
 * hashing phone numbers, building initials, styling tabs and measuring list heights. The filter
 * methods expect SavvyFilter to be assigned before they run.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Provider;
using System.Linq;

using GenesisShared;

namespace Savvy.Android
{
    public class SavvyContactsFragment : Fragment
    {
        private ListView _savvycontactsListView;

        public SavvyContactsFragment()
            : base()
        {
        }

        /// <summary>
        /// This constructor lets the Xamarin runtime create a managed wrapper around an existing
        /// Java instance, for example when the fragment is restored.
        /// </summary>
        public SavvyContactsFragment(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The view is rebuilt each time the fragment's view is created, and the list is filled in
        /// the same pass.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_savvy_contacts, container, false);

            _savvycontactsListView = view.FindViewById<ListView>(Resource.Id.listview);

            LoadData();

            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            GoogleAnalyticsHelper.LogScreen("Savvy Contacts");  
        }

        /// <summary>
        /// Keeps only contacts with IsSavvyUser and sorts them by Name.DisplayName, so a contact
        /// whose Name is null would throw before any list is bound.
        /// </summary>
        private void LoadData()
        {

            var contactList = GenesisShared.StateHub.Instance.AddressBook.AllContacts.FindAll(op => op.IsSavvyUser == true).OrderBy(data => data.Name.DisplayName).ToList();

			// With no Savvy contacts the adapter stays unset, and the height fitting below then
			// returns without touching the list.
			if (contactList.Count >0)
			{
                // An exception while building the adapter is caught here and leaves the list
                // without an adapter.
                try
                {
					_savvycontactsListView.Adapter = new contacts_sortAdapter(Activity, contactList);
                }
                catch (Exception e)
                {
                    string msg = e.Message+e.StackTrace;
                }
			}

			// The extension method is called in static form here. It sizes the list to the sum of
			// its rows, so every row is shown instead of the list scrolling.
			Helper.setListViewHeightBasedOnChildren(_savvycontactsListView);

        }
    }

    [Activity(Label = "contactelistview_item_linerlayout")]
    public class ContactListViewItemLinearLayout : LinearLayout, ICheckable
    {
        /// <summary>
        /// Holds the single state attribute that is merged into the drawable state while the row is
        /// checked.
        /// </summary>
        private static readonly int[] CHECKED_STATE_SET = {
            global::Android.Resource.Attribute.StateChecked
    };
        private bool _mChecked;

        private bool _showcheck;

        public ContactListViewItemLinearLayout(Context context, IAttributeSet attrs,bool showcheck)
            : base(context, attrs)
        {
            _showcheck = showcheck;
        }

        public bool Checked
        {
            get { return _mChecked; }
            set
            {
                // The drawable state is refreshed only on an actual change, so re-applying the
                // same checked value does no redraw work.
                if (value != _mChecked)
                {
                    _mChecked = value;
                    RefreshDrawableState();
                }
            }
        }

        public void Toggle()
        {
            Checked = !_mChecked;
        }

        /// <summary>
        /// One extra slot is requested from the base so MergeDrawableStates has room to append
        /// state_checked. Without it the merge could run past the end of the array.
        /// </summary>
        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            int[] drawableState = base.OnCreateDrawableState(extraSpace + 1);
            if (Checked)
            {
                View.MergeDrawableStates(drawableState, CHECKED_STATE_SET);
            }
            return drawableState;
        }
    }

    /// <summary>
    /// Plain holder for a recent entry; its fields stay null until assigned.
    /// </summary>
    public class RecentData
    {
        public string name;
        public string photouri;
        public string contactID;
    }

    /// <summary>
    /// Row holders derive from Java.Lang.Object so they can be stored as Android view tags.
    /// </summary>
    public class HeaderViewHolder : Java.Lang.Object
    {
        public TextView Text1 { get; set; }
    }

    public class ViewHolder : Java.Lang.Object
    {
        public TextView Text { get; set; }
    }

    /// <summary>
    /// Static members live for the whole process and are shared by every screen, so a value set by
    /// one activity is read by another. Nothing here clears them except the methods that rewrite
    /// them.
    /// </summary>
    public static class Helper
    {
        public static readonly string RECENT_CALL_DETALLS_DATA = "RECENT_CALL_DETALLS_DATA";

        /// <summary>
        /// Must be assigned before ShowCorrectTabButtonBackground runs, because that method reads
        /// its colors through it.
        /// </summary>
        public static Context _mContext;

        public static RecentData CurrentRecentData
        { get; set; }

        public static C3CallRecord RecordCache
        { get; set; }

		public static List<int> SelectContactIDs = new List<int>();

        public static Random rd = new Random();

        public static List<RecentData> RecentDatas = new List<RecentData>();

		/// <summary>
		/// Maps a contact id to true for each favorite. RefreshFavoritesData never stores false, so
		/// only the presence of a key carries meaning.
		/// </summary>
		public static Dictionary<int, Boolean> FavoritesData = new Dictionary<int, Boolean>();
        
        public static bool RefreshContactList
		{ get; set; }

		/// <summary>
		/// Rebuilds the map from scratch: clear first, then add each favorite. Two favorites whose
		/// ids cast to the same int would make Dictionary.Add throw partway, leaving the map partly
		/// filled.
		/// </summary>
		public static void RefreshFavoritesData()
		{
			FavoritesData.Clear();
			var data = GenesisShared.StateHub.Instance.AddressBook.AllContacts.FindAll(op => op.IsFavorite == true);
			if (data != null)
			{
				foreach (var item in data)
				{
					var t = (int)item.Id;
					FavoritesData.Add(t, true);
				}


			}
		}

        /// <summary>
        /// Must be assigned before any To* method or ToLastFilter runs, since each of them
        /// dereferences it.
        /// </summary>
        public static ContactListFilters SavvyFilter
        { get; set; }

        /// <summary>
        /// A separate instance that holds a copy of the three filter values, so later edits to
        /// SavvyFilter do not change what was saved.
        /// </summary>
        private static ContactListFilters _lastSavvyFilter = new ContactListFilters();

        /// <summary>
        /// Restores one step only. After ToShowAllSavvy followed by ToInviteWithEmail, this returns
        /// to the ToShowAllSavvy settings, not to the filter in place before both.
        /// </summary>
        public static void ToLastFilter() 
        {
            SavvyFilter.ContactFilter = _lastSavvyFilter.ContactFilter;
            SavvyFilter.ItemSelection = _lastSavvyFilter.ItemSelection;
            SavvyFilter.SearchFilters = _lastSavvyFilter.SearchFilters;
        }

        static void SaveLastFilter()
        {
            _lastSavvyFilter.ContactFilter = SavvyFilter.ContactFilter;
            _lastSavvyFilter.ItemSelection = SavvyFilter.ItemSelection;
            _lastSavvyFilter.SearchFilters = SavvyFilter.SearchFilters;
        }

        /// <summary>
        /// Each To* method saves first and then sets all three properties, so ToLastFilter always
        /// has a complete previous filter to return to.
        /// </summary>
        public static void ToInviteAllWithOutSavvy() 
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.NoSavvyUsers;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.All;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.ToggleMultiSelection;
        }

        public static void ToInviteWithEmail()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.NoSavvyUsers;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.WithEmail;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.ToggleMultiSelection;
        }

        public static void ToInviteWithPhone()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.NoSavvyUsers;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.WithPhone;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.ToggleMultiSelection;
        }

        public static void ToShowFavorite()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.ALL;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.All;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.ReturnSelected;
        }

        public static void ToShowAllSavvy()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.OnlySavvyUsers;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.All;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.OpenContactDetail;
        }

        public static void ToShowAllContact()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.ALL;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.All;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.OpenContactDetail;
        }

        public static void ToShowAddFavorites()
        {
            SaveLastFilter();
            SavvyFilter.ContactFilter = ContactListFilters.ContactFilters.ALL;
            SavvyFilter.SearchFilters = ContactListFilters.SearchFilter.AllFavorites;
            SavvyFilter.ItemSelection = ContactListFilters.ItemSelections.ToggleMultiSelection;
        }

		/// <summary>
		/// Passes the number to the address book and awaits its answer; nothing is cached here.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> IsSavvyNumber(string number)
		{
			return await GenesisShared.StateHub.Instance.AddressBook.CheckIsSavvyNumber(number);
		}
        
		/// <summary>
		/// Runs a rate search for the number priced in "USD" and returns the element at index 2 of
		/// the result.
		/// </summary>
		public static async System.Threading.Tasks.Task<string> GetFreeCallBlob(string number)
		{
			MagellanAPI api = new MagellanAPI();
			var rates = await api.RateBlobSearchAsync(number, "USD");
			return rates[2];
		}
        /// <summary>
        /// Parses and normalizes the raw number, then applies SHA1Hash to the normalized form, so
        /// differently formatted inputs for the same number can give the same hash. Any failure
        /// while parsing returns null instead of throwing.
        /// </summary>
        public static string GenerateHashForNumber(string rawNumber)
        {
            PhoneNumbers.PhoneNumberUtil util = PhoneNumbers.PhoneNumberUtil.GetInstance();
            string hashNumber = null;
            try
            {
                string pfn;
                string normalizeNumber;
                util.ParseAndPolyFormat(rawNumber, out pfn, out normalizeNumber);
                hashNumber = normalizeNumber.SHA1Hash();
            }
            catch (Exception)
            {
            }

            return hashNumber;
        }

        /// <summary>
        /// isSelectbtn1 picks which button gets its selected drawable. The selected button gets
        /// tab_text_color_white text and the other gets view_background, so the two buttons always
        /// show opposite states.
        /// </summary>
        public static void ShowCorrectTabButtonBackground(Button btn1, Button btn2, bool isSelectbtn1)
        {
            btn1.SetBackgroundResource(isSelectbtn1 ? (Resource.Drawable.win_tab1_top_selected) : (Resource.Drawable.win_tab1_top));
            btn2.SetBackgroundResource(isSelectbtn1 ? (Resource.Drawable.win_tab2_top) : (Resource.Drawable.win_tab2_top_selected));
            btn2.SetTextColor(_mContext.Resources.GetColor(isSelectbtn1 ? Resource.Color.view_background : Resource.Color.tab_text_color_white));
            btn1.SetTextColor(_mContext.Resources.GetColor(!isSelectbtn1 ? Resource.Color.view_background : Resource.Color.tab_text_color_white));
        }

        public static C3Country VerifyPhoneNumberActivity_Country { get; set; }
        public static PhoneNumbers.PhoneNumber VerifyPhoneNumberActivity_ParsedNumber { get; set; }
        public static string VerifyPhoneNumberActivity_RawNumber { get; set; }
        public static bool VerifyPhoneNumberActivity_IsModal { get; set; }

        /// <summary>
        /// Returns -1 for text that is not a number or does not fit in an Int32, and 0 for a null
        /// string, because Convert.ToInt32 treats null as zero. For example, "42" gives 42 and "4x"
        /// gives -1. An input of "-1" cannot be told apart from a failure.
        /// </summary>
        public static int GetIntFromStr(string str)
        {
            int num = -1;

            try
            {
                num = Convert.ToInt32(str);
            }
            catch (Exception)
            {
            }

            return num;
        }

        /// <summary>
        /// ClearTop finishes any activities above an existing SavvyMainActivity in the task and
        /// delivers the intent to that activity, with the requested tab in the "Tab" extra.
        /// </summary>
        public static void ReOpenSavvyMainActivityAndClearTop(this Context context, int tabId)
        {
            Intent intent = new Intent(context, typeof(SavvyMainActivity));
            intent.PutExtra("Tab", tabId);
            intent.AddFlags(ActivityFlags.ClearTop);
            context.StartActivity(intent);
        }

        public static bool CheckIsSavvyUserByContactID(long contactID)
        {
            return GenesisShared.StateHub.Instance.CheckIsSavvyUserByContactID(contactID);
        }


        /// <summary>
        /// displayName must be non-empty, since its first character is read directly. A leading
        /// digit or punctuation mark gives "#", and identical names give one letter. Otherwise the
        /// result is the first letter of each name, so "Ann Lee" with "Lee, Ann" gives "AL".
        /// </summary>
        public static string GetInitialsByStr(string displayName, string displayNameAlt)
        {
            string initials;

            if (Char.IsPunctuation(displayName[0]) || Char.IsDigit(displayName[0]))
            {
                initials = "#";
            }
            else if (displayName == displayNameAlt)
            {
                initials = displayName.SafeSubstring(0, 1);
            }
            else
            {
                initials = displayName.SafeSubstring(0, 1) + displayNameAlt.SafeSubstring(0, 1);
            }

            return initials;
        }

        /// <summary>
        /// Builds each row through the adapter with no view to recycle, then measures it
        /// unconstrained. Measure(0, 0) passes UNSPECIFIED specs, so each row reports its natural
        /// height. A null adapter leaves the list untouched.
        /// </summary>
        public static void setListViewHeightBasedOnChildren(this ListView listView, int increaseHeight = 0)
        {
            var listAdapter = listView.Adapter;
            if (listAdapter == null)
                return;

            int totalHeight = 0;
            for (int i = 0; i < listAdapter.Count; i++)
            {
                View listItem = listAdapter.GetView (i, null, listView);
                if (listItem != null)
                {
                    listItem.Measure(0, 0);
                    totalHeight += listItem.MeasuredHeight;
                }
            }

            var par = listView.LayoutParameters;
            // The height is the sum of the measured row heights plus one divider between each pair
            // of rows, so n rows add n - 1 dividers. For example, 3 rows of 40 px with a 2 px
            // divider give 120 + 4 = 124, before increaseHeight is added.
            par.Height = totalHeight + (listView.DividerHeight * (listAdapter.Count - 1));
			par.Height += increaseHeight;
            listView.LayoutParameters = par;
        }

        /// <summary>
        /// Sums only the children's measured heights. Unlike the list version, no dividers are
        /// added and margins are not counted.
        /// </summary>
        public static void setViewHeightBasedOnChildren(LinearLayout view, int increaseHeight = 0)
        {
            int totalHeight = 0;
            for (int i = 0; i < view.ChildCount; i++)
            {
                View listItem = view.GetChildAt(i);
				listItem.Measure (0, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            var par = view.LayoutParameters;
            par.Height = totalHeight + increaseHeight;
			view.LayoutParameters = par;
        }
    }
}
