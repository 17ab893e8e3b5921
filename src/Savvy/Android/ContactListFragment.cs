/*
 * Shows the phone's contacts in a list fragment, loaded from the Contacts provider through one
 * CursorLoader (id 0), with a second list for search results. The shared Helper.SavvyFilter
 * decides how it behaves: ItemSelection picks whether a tap opens the detail screen, returns the
 * id through OnSelectOver, or toggles check boxes, and ContactFilter picks the adapter and whether
 * the invite banner shows. OnStart builds an adapter and starts the loader. OnLoadFinished sends
 * the cursor either to the search list or to the main adapter; on a first load it also fills the
 * shared address book and starts matching, which calls RefreshAdapter again. Search text changes
 * restart the loader with a filter URI, and results leave the fragment through its public Action
 * fields.
 */
namespace Savvy.Android
{
/// <summary>
/// The fragment is its own loader callback, search listener and action-expand listener, so each
/// InitLoader, RestartLoader and SetOn... call passes this.
/// </summary>
public class ContactListFragment : global::Android.App.ListFragment, global::Android.Widget.SearchView.IOnQueryTextListener, global::Android.Widget.SearchView.IOnCloseListener, global::Android.App.LoaderManager.ILoaderCallbacks, global::Android.Views.IMenuItemOnActionExpandListener, global::Android.Runtime.IJavaObject, System.IDisposable
{
	/// <summary>
	/// Runtime constructor that wraps an existing Java instance; unlike the parameterless one it
	/// does not start the user matching.
	/// </summary>
	public ContactListFragment (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

	public ContactListFragment () : base ()
	{
		// Matching starts only for the all or only-service-users filters, and only while no users
		// are known; the call passes no callback and is not awaited.
		if ((((global::Savvy.Android.Helper.SavvyFilter.ContactFilter == global::Savvy.Android.ContactListFilters.ContactFilters.ALL) || (global::Savvy.Android.Helper.SavvyFilter.ContactFilter == global::Savvy.Android.ContactListFilters.ContactFilters.OnlySavvyUsers)))) {
			if ((global::GenesisShared.StateHub.Instance.AddressBook.SavvyUsers.Count == 0)) {
				global::GenesisShared.StateHub.Instance.FindSavvyUsersAsync (null);
			}
		}
	}


	/// <summary>
	/// Must be set by the owner before search is used, because the search item's expand and
	/// collapse handlers call it without a null check.
	/// </summary>
	public global::Savvy.Android.ContactMainFragment MainFragment
	{
		get;
		set;
	}

	/// <summary>
	/// Receives the checked contact ids when the finish item is chosen in multi-selection mode.
	/// </summary>
	public global::System.Action<global::System.Collections.Generic.List<int>> OnSelectMultipleOver;
	public global::System.Action<int> OnSelectOver;
	/// <summary>
	/// Receives the main adapter's Count after every load, including search loads, which leave the
	/// main adapter unchanged.
	/// </summary>
	public global::System.Action<int> OnLoadFinish;
	/// <summary>
	/// Raised after each check box change in multi-selection mode, after the action bar title has
	/// been updated.
	/// </summary>
	public global::System.Action OnItemChecked;
	/// <summary>
	/// Invoked on resume only while Helper.RefreshContactList is set.
	/// </summary>
	public global::System.Action OnListResume;
	/// <summary>
	/// Main list adapter, replaced by each RefreshAdapter; every selection helper below reads this
	/// one.
	/// </summary>
	private global::Savvy.Android.ContactListAdapter _adapter;
	private global::Savvy.Android.ContactListAdapter _itemCheckedAdapter;
	/// <summary>
	/// Cursor owned by the fragment and handed to the favourites adapter; RefreshAdapter closes it
	/// before opening the next one.
	/// </summary>
	private global::Android.Database.ICursor _favoritesCursor;
	private global::Android.Widget.SearchView _searchView;
	/// <summary>
	/// Null means no search is active; OnQueryTextChange turns empty text into null, so it is never
	/// an empty string.
	/// </summary>
	private string _searchFilter;
	private global::Android.Widget.ListView _listViewForSearch;
	private global::Android.Views.View _emptyView;
	/// <summary>
	/// -1 means no contact was edited since the last resume.
	/// </summary>
	private global::System.Int32 _editContactID = -1;
	private global::Android.Widget.RelativeLayout inviteShaderLayout;
	/// <summary>
	/// Static cache shared by every instance, so the probe query runs once per process.
	/// </summary>
	private static global::System.String[] _contactColumns;

	public static global::System.String[] ContactColumns
	{
		get
		{
			// Built on first use; the projection has five columns, or six when the phonebook_label
			// probe succeeds.
			if ((ContactListFragment._contactColumns == null)) {
				global::System.Collections.Generic.List<global::System.String> common;
				common = new global::System.Collections.Generic.List<global::System.String> {"_id", "display_name", "display_name_alt", "photo_thumb_uri", "photo_uri"};
				if (global::Savvy.Android.ContactListFragment.PhonebookLabelExists ()) {
					common.Add ("phonebook_label");
				}
				ContactListFragment._contactColumns = common.ToArray ();
			}
			return ContactListFragment._contactColumns;
		}
	}

	/// <summary>
	/// Probes for the phonebook_label column by running a query that uses it; any exception from
	/// the provider counts as the column being absent. The returned cursor is closed at once.
	/// </summary>
	private static global::System.Boolean PhonebookLabelExists ()
	{
		global::System.Boolean ret = false;
		try {
			global::Android.Database.ICursor cursor;
			cursor = global::Android.App.Application.Context.ContentResolver.Query (global::Android.Provider.ContactsContract.Contacts.ContentUri, new global::System.String[] {"phonebook_label"}, "(phonebook_label='David')", null, null);
			// A null cursor makes Close throw, which the catch also reports as the column being
			// absent.
			cursor.Close ();
			ret = true;
		} catch (global::System.Exception) {

			ret = false;
		}
		return ret;
	}

	public override global::Android.Views.View OnCreateView (global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
	{
		global::Android.Views.View view;
		// Every view below is wired from the filter modes as they are now; a later change to
		// SavvyFilter does not re-wire them until the view is created again.
		view = inflater.Inflate (global::Savvy.Android.Resource.Layout.contact_list, container, false);
		global::Android.Widget.LinearLayout llNonSavvyUserInviteLayout;
		llNonSavvyUserInviteLayout = view.FindViewById<global::Android.Widget.LinearLayout> (global::Savvy.Android.Resource.Id.llNonSavvyUserInviteLayout);
		// The invite banner shows only under the OnlySavvyUsers filter.
		llNonSavvyUserInviteLayout.Visibility = (global::Savvy.Android.Helper.SavvyFilter.ContactFilter != global::Savvy.Android.ContactListFilters.ContactFilters.OnlySavvyUsers ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible);
		global::Android.Widget.Button btnNonSavvyUserInvite;
		btnNonSavvyUserInvite = llNonSavvyUserInviteLayout.FindViewById<global::Android.Widget.Button> (global::Savvy.Android.Resource.Id.btnNonSavvyUserInvite);
		btnNonSavvyUserInvite.Click += new global::System.EventHandler  ((object obj, global::System.EventArgs arg) => {
			global::Savvy.Android.InviteActivity.Start (this.Activity, null, -1);
		});
		// Search results go to this separate list, so its clicks are handled here; OnListItemClick
		// covers only the fragment's own ListView.
		_listViewForSearch = view.FindViewById<global::Android.Widget.ListView> (global::Savvy.Android.Resource.Id.ListViewForSearch);
		_listViewForSearch.ItemClick += new global::System.EventHandler<global::Android.Widget.AdapterView.ItemClickEventArgs>  ((global::System.Object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e) => {
			global::System.Int32 id;
			// The long row id is cast to int, as in every other path that hands an id on.
			id = (global::System.Int32)e.Id;
			if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.OpenContactDetail)) {
				global::Savvy.Android.ContactDetailActivity.Start (this.Activity, id);
				// The handler replaces any earlier one, so the static OnContactChanged holds only the
				// list that opened the detail last; the last edited id is stored for OnResume to
				// reload.
				global::Savvy.Android.ContactDetailActivity.OnContactChanged = new global::System.Action<System.Int32> ((global::System.Int32 cid) => {
					this._editContactID = cid;
				});
			} else if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.ReturnSelected)) {
				this.ReturnSelectedContact (id);
			}
		});
		// Hidden at first; ShowShaderInviteLayout shows it and OnLoadFinished hides it again.
		inviteShaderLayout = view.FindViewById<global::Android.Widget.RelativeLayout> (global::Savvy.Android.Resource.Id.transparent_layer);
		inviteShaderLayout.Visibility = global::Android.Views.ViewStates.Gone;
		// The call icon works only in OpenContactDetail mode and is hidden in every other mode.
		if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.OpenContactDetail)) {
			global::Android.Widget.ImageView callIcon;
			callIcon = view.FindViewById<global::Android.Widget.ImageView> (global::Savvy.Android.Resource.Id.callIcon);
			callIcon.Click += new global::System.EventHandler  ((global::System.Object a, global::System.EventArgs c) => {
				global::Savvy.Android.CallService.StartCalling (this.Activity, null, null, null, default(global::System.Nullable<int>), null, null, false, null);
			});
		} else {
			global::Android.Widget.ImageView callIcon;
			callIcon = view.FindViewById<global::Android.Widget.ImageView> (global::Savvy.Android.Resource.Id.callIcon);
			callIcon.Visibility = global::Android.Views.ViewStates.Gone;
		}
		// The platform empty view, shown by OnLoadFinished when a search returns no rows.
		_emptyView = view.FindViewById<global::Android.Views.View> (global::Android.Resource.Id.Empty);
		return view;
	}

	public override void OnActivityCreated (global::Android.OS.Bundle savedInstanceState)
	{
		base.OnActivityCreated (savedInstanceState);
		// Without this the fragment gets no OnPrepareOptionsMenu or OnOptionsItemSelected calls.
		this.SetHasOptionsMenu (true);
	}

	public override void OnStart ()
	{
		base.OnStart ();
		// The adapter is rebuilt before subscribing, and both events lead to the same refresh.
		this.RefreshAdapter ();
		global::GenesisShared.EventHub.Instance.ContactsFinishedMatching += this.OnContactsMatched;
		global::GenesisShared.EventHub.Instance.NativeAddressBookChanged += this.OnContactsMatched;
		global::GenesisShared.GoogleAnalyticsHelper.LogScreen ("All Contacts");
	}

	public override void OnStop ()
	{
		// Unsubscribing here pairs with OnStart, so a stopped fragment does not rebuild adapters.
		global::GenesisShared.EventHub.Instance.ContactsFinishedMatching -= this.OnContactsMatched;
		global::GenesisShared.EventHub.Instance.NativeAddressBookChanged -= this.OnContactsMatched;
		base.OnStop ();
	}

	private void OnContactsMatched ()
	{
		// With no contacts there is nothing to mark, and a reload would only match them again.
		if ((global::GenesisShared.StateHub.Instance.AddressBook.AllContacts.Count > 0)) {
			// RefreshAdapter touches views, so it is posted to the UI thread, as the event may be
			// raised on another thread.
			this.Activity.RunOnUiThread (this.RefreshAdapter);
		}
	}

	public override void OnResume ()
	{
		base.OnResume ();
		if ((global::Savvy.Android.Helper.RefreshContactList && (this.OnListResume != null))) {
			this.OnListResume.Invoke ();
		}
		if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.OpenContactDetail)) {
			if ((this._editContactID != -1)) {
				// RestartLoader drops the old cursor and queries again, so the edited contact
				// shows its new data.
				this.LoaderManager.RestartLoader (0, null, this);
				this.LoaderManager.GetLoader (0).ForceLoad ();
				this._editContactID = -1;
			}
			// Restores the scroll position saved by OnListItemClick; both values are zero until
			// the first click, which scrolls to the top.
			this.ListView.SetSelectionFromTop (this._listviewItemIndex, this._topOffset);
		}
	}

	private void RefreshAdapter ()
	{
		global::Android.Database.ICursor cursor;
		// The favourites adapter is used only in detail mode without the OnlySavvyUsers filter;
		// every other combination gets the indexed adapter.
		if (((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.OpenContactDetail) && (global::Savvy.Android.Helper.SavvyFilter.ContactFilter != global::Savvy.Android.ContactListFilters.ContactFilters.OnlySavvyUsers))) {
			// The favourites cursor of the adapter being replaced is closed; each start opens a new one.
			// A fragment whose view is gone replaces no adapter (a late refresh), so its list, which
			// may still draw once, keeps its cursor.
			if (((_favoritesCursor != null) && (View != null))) {
				_favoritesCursor.Close ();
			}
			cursor = _favoritesCursor = global::Savvy.Android.ContactListFragment.QueryFavoriteContacts ();
			_adapter = new global::Savvy.Android.ContactListWithFavoritesAdapter (this.Activity, cursor);
		} else {
			_adapter = new global::Savvy.Android.views.contacts.ContactListIndexedAdapter (this.Activity);
		}
		ListAdapter = _adapter;
		// The list stays invisible until OnLoadFinished has given the adapter a cursor.
		ListView.Visibility = global::Android.Views.ViewStates.Invisible;
		ListView.FastScrollEnabled = true;
		// If loader 0 already exists, InitLoader reuses it and delivers its current cursor to the
		// new adapter through OnLoadFinished instead of querying again.
		this.LoaderManager.InitLoader (0, null, this);
	}

	public global::Android.Content.Loader OnCreateLoader (global::System.Int32 id, global::Android.OS.Bundle args)
	{
		global::Android.Net.Uri queryUri;
		if ((_searchFilter != null)) {
			// A search such as "Ann" is encoded and appended to the filter URI, so the provider
			// does the matching.
			queryUri = global::Android.Net.Uri.WithAppendedPath (global::Android.Provider.ContactsContract.Contacts.ContentFilterUri, global::Android.Net.Uri.Encode (_searchFilter));
		} else {
			queryUri = global::Android.Provider.ContactsContract.Contacts.ContentUri;
		}
		global::System.String selectionString;
		selectionString = global::Savvy.Android.CursorHelper.FilterSelectWithContactFilter (global::Savvy.Android.Helper.SavvyFilter);
		// Rows are sorted by display name with the device's localized collation.
		return new global::Android.Content.CursorLoader (this.Activity, queryUri, global::Savvy.Android.ContactListFragment.ContactColumns, selectionString, null, "display_name COLLATE LOCALIZED ASC ");
	}

	public static global::Android.Database.ICursor QueryFavoriteContacts ()
	{
		global::Android.Content.ContentResolver cr;
		cr = global::Android.App.Application.Context.ContentResolver;
		global::System.String selectionString;
		// Only starred contacts that have a phone number and a non-empty name are selected; the
		// caller owns the returned cursor and must close it.
		selectionString = "((display_name NOTNULL) AND (has_phone_number=1) AND (display_name!='') AND (starred= 1))";
		return cr.Query (global::Android.Provider.ContactsContract.Contacts.ContentUri, global::Savvy.Android.ContactListFragment.ContactColumns, selectionString, null, "display_name COLLATE LOCALIZED ASC");
	}

	public void OnLoadFinished (global::Android.Content.Loader loader, global::Java.Lang.Object o)
	{
		global::Android.Database.CursorWrapper cursorWrapper;
		cursorWrapper = ((global::Android.Database.CursorWrapper)o);
		// Recent data is cleared on every load, whether the load is a search or the full list.
		global::Savvy.Android.Helper.RecentDatas.Clear ();
		if ((_searchFilter != null)) {
			global::Android.Database.ICursor contactsCursor;
			contactsCursor = cursorWrapper;
			// Each non-empty search result gets a new adapter on the search list, while the main
			// list is hidden but keeps its adapter.
			if ((contactsCursor.Count > 0)) {
				global::Savvy.Android.ContactListAdapter searchAdapter;
				searchAdapter = new global::Savvy.Android.ContactListAdapter (this.Activity);
				searchAdapter.SwapCursor (contactsCursor);
				_listViewForSearch.Adapter = searchAdapter;
				_listViewForSearch.Visibility = global::Android.Views.ViewStates.Visible;
				_emptyView.Visibility = global::Android.Views.ViewStates.Gone;
				this.ListView.Visibility = global::Android.Views.ViewStates.Gone;
			} else {
				_emptyView.Visibility = global::Android.Views.ViewStates.Visible;
				_listViewForSearch.Visibility = global::Android.Views.ViewStates.Gone;
				this.ListView.Visibility = global::Android.Views.ViewStates.Gone;
			}
		} else {
			_listViewForSearch.Adapter = null;
			_listViewForSearch.Visibility = global::Android.Views.ViewStates.Gone;
			this.ListView.Visibility = global::Android.Views.ViewStates.Visible;
			this.ListView.FastScrollEnabled = true;
			// More rows than cached contacts (say 120 against 100) empties the cache so it is
			// rebuilt below; fewer rows, for example under a filter, keep it.
			if ((cursorWrapper.Count > global::GenesisShared.StateHub.Instance.AddressBook.AllContacts.Count)) {
				global::GenesisShared.StateHub.Instance.AddressBook.AllContacts.Clear ();
			}
			if ((global::GenesisShared.StateHub.Instance.AddressBook.AllContacts.Count == 0)) {
				global::Android.Database.ICursor contactsCursor;
				contactsCursor = cursorWrapper;
				// The cursor is rewound before the walk and again after it, so the adapter
				// receives it at its start.
				contactsCursor.MoveToPosition (-1);
				while (contactsCursor.MoveToNext()) {
					global::Savvy.Android.CursorHelper.CreateContactByCursor (contactsCursor);
				}
				// Matching runs once the cache is filled, and RefreshAdapter runs as its callback.
				global::GenesisShared.StateHub.Instance.FindSavvyUsersAsync (new global::System.Action (this.RefreshAdapter));
				contactsCursor.MoveToPosition (-1);
			}
			_adapter.SwapCursor (cursorWrapper);
		}
		if ((this.OnLoadFinish != null)) {
			// This count comes from the main adapter even after a search load.
			this.OnLoadFinish.Invoke (_adapter.Count);
		}
		this.View.FindViewById<global::Android.Views.View> (global::Savvy.Android.Resource.Id.transparent_layer).Visibility = global::Android.Views.ViewStates.Gone;
	}

	public void OnLoaderReset (global::Android.Content.Loader loader)
	{
		// Only the main adapter drops its cursor; the search list keeps its adapter.
		_adapter.SwapCursor (null);
	}

	private void SetActivityActionBarTitleBySelectContactCount ()
	{
		global::System.Int32 contactCounts;
		contactCounts = _adapter.GetSelectCount ();
		// The count fills the header's format string, for example 3 checked contacts give that
		// header with 3.
		this.Activity.ActionBar.Title = string.Format (Resources.GetString (global::Savvy.Android.Resource.String.Header_SelectContacts), contactCounts);
	}

	public override void OnPrepareOptionsMenu (global::Android.Views.IMenu menu)
	{
		base.OnPrepareOptionsMenu (menu);
		// The menu is rebuilt from scratch each time, so items depend only on the current mode;
		// on the main screen's other tabs the activity's own menu stays.
		if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.ToggleMultiSelection)) {
			menu.Clear ();
			global::Android.Views.MenuInflater inflater;
			inflater = new global::Android.Views.MenuInflater (this.Activity);
			inflater.Inflate (global::Savvy.Android.Resource.Menu.contact_list_menu_unselectall, menu);
			if ((global::Savvy.Android.Helper.SavvyFilter.SearchFilters == global::Savvy.Android.ContactListFilters.SearchFilter.AllFavorites)) {
				global::Android.Views.IMenuItem finishMenuItem;
				finishMenuItem = menu.FindItem (global::Savvy.Android.Resource.Id.contact_menu_finish);
				// When favourites are being chosen, the finish item is titled Header_Add.
				finishMenuItem.SetTitle (global::Savvy.Android.Resource.String.Header_Add);
			}
			this.SetActivityActionBarTitleBySelectContactCount ();
			this.Activity.ActionBar.SetHomeButtonEnabled (true);
			this.Activity.ActionBar.SetDisplayHomeAsUpEnabled (true);
			// The handler is attached once per adapter, so preparing the menu again does not make
			// the title update and OnItemChecked fire more than once per check.
			if ((_itemCheckedAdapter != _adapter)) {
				_itemCheckedAdapter = _adapter;
				_adapter.OnItemChecked += new global::System.Action  (() => {
					this.SetActivityActionBarTitleBySelectContactCount ();
					if ((this.OnItemChecked != null)) {
						this.OnItemChecked.Invoke ();
					}
				});
			}
		} else if ((global::Savvy.Android.SavvyMainActivity.TabId == 1)) {
			menu.Clear ();
			global::Android.Views.MenuInflater inflater;
			inflater = new global::Android.Views.MenuInflater (this.Activity);
			inflater.Inflate (global::Savvy.Android.Resource.Menu.contact_list_menu, menu);
			if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.ReturnSelected)) {
				// In return mode the list is only a picker, so the add-contact and sync items are
				// removed.
				menu.RemoveItem (global::Savvy.Android.Resource.Id.contact_menu_add_contact);
				menu.RemoveItem (global::Savvy.Android.Resource.Id.contact_menu_sync);
			}
			var searchMenuItem = menu.FindItem (global::Savvy.Android.Resource.Id.contact_menu_search);
			// A new search view is made each time the menu is prepared and replaces the one in
			// _searchView.
			_searchView = new global::Savvy.Android.C3SearchView (this.Activity);
			_searchView.SetOnQueryTextListener (this);
			_searchView.SetOnCloseListener (this);
			_searchView.SetIconifiedByDefault (true);
			_searchView.SetQueryHint (this.GetString(global::Savvy.Android.Resource.String.Hint_SearchTitleId));
			searchMenuItem.SetActionView (_searchView);
			searchMenuItem.SetOnActionExpandListener (this);
		}
	}

	public override bool OnOptionsItemSelected (global::Android.Views.IMenuItem item)
	{
		global::System.Int32 itemId;
		itemId = unchecked (item.ItemId);
		if ((itemId == global::Savvy.Android.Resource.Id.contact_menu_finish)) {
			// The finish item acts only in multi-selection mode with a listener set, yet it is
			// reported as handled either way.
			if (((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.ToggleMultiSelection) && (this.OnSelectMultipleOver != null))) {
				if ((global::Savvy.Android.Helper.SavvyFilter.SearchFilters != global::Savvy.Android.ContactListFilters.SearchFilter.AllFavorites)) {
					// The shader covers the list while invites are sent, but not when favourites
					// are being added.
					this.ShowShaderInviteLayout ();
				}
				this.OnSelectMultipleOver (_adapter.GetSelectContactIDs ());
			}
			return true;
		}
		if ((itemId == global::Savvy.Android.Resource.Id.contact_menu_sync)) {
			// Matches the contacts against the service again; the list shows the new markers when
			// the matching finishes (OnContactsMatched).
			global::GenesisShared.StateHub.Instance.FindSavvyUsersAsync (null);
			return true;
		}
		return base.OnOptionsItemSelected (item);
	}

	public System.Boolean OnMenuItemActionCollapse (global::Android.Views.IMenuItem item)
	{
		this.MainFragment.ShowSwitchButton ();
		return true;
	}

	public System.Boolean OnMenuItemActionExpand (global::Android.Views.IMenuItem item)
	{
		this.MainFragment.HideSwitchButton ();
		return true;
	}

	public System.Boolean OnClose ()
	{
		if ((!string.IsNullOrEmpty(_searchView.Query))) {
			// Setting an empty query raises OnQueryTextChange, which sets the filter back to null
			// and reloads the full list.
			_searchView.SetQuery (null, true);
		}
		// Returning true tells SearchView the close was handled, so its own clearing and
		// collapsing is skipped.
		return true;
	}

	public override void OnListItemClick (global::Android.Widget.ListView l, global::Android.Views.View v, System.Int32 position, System.Int64 id)
	{
		switch (global::Savvy.Android.Helper.SavvyFilter.ItemSelection) {
		case global::Savvy.Android.ContactListFilters.ItemSelections.OpenContactDetail:
			global::Savvy.Android.ContactDetailActivity.Start (this.Activity, (int)id);
			// The first visible row and its top offset are saved so that OnResume can scroll back
			// to them.
			this._listviewItemIndex = this.ListView.FirstVisiblePosition;
			var topView = this.ListView.GetChildAt(0);
			this._topOffset = v != null ? topView.Top : 0;
			break;
		case global::Savvy.Android.ContactListFilters.ItemSelections.ReturnSelected:
			this.ReturnSelectedContact (id);
			break;
		}
	}

	private void ReturnSelectedContact (global::System.Int64 contactId)
	{
		if ((this.OnSelectOver != null)) {
			// The long id is cast to int, so it is truncated if it does not fit.
			this.OnSelectOver ((global::System.Int32)contactId);
		}
	}

	public global::System.Boolean AllContactsSelected {
		get {
			// Also true for an empty list, where both counts are zero.
			return (_adapter.GetSelectCount () == _adapter.Count);
		}
	}

	private static global::NLog.Logger logger = global::NLog.LogManager.GetLogger ("ContactListFragment");
	private global::System.Int32 _listviewItemIndex;
	private global::System.Int32 _topOffset;

	public void ShowShaderInviteLayout ()
	{
		inviteShaderLayout.Visibility = global::Android.Views.ViewStates.Visible;
	}

	public void InviteAll ()
	{
		if ((global::Savvy.Android.Helper.SavvyFilter.ItemSelection == global::Savvy.Android.ContactListFilters.ItemSelections.ToggleMultiSelection)) {
			// Works as a toggle: with 3 of 5 rows checked all 5 become checked, and with all 5
			// checked all are cleared.
			_adapter.SetAllCheckBox (!this.AllContactsSelected);
			_adapter.NotifyDataSetChanged ();
		}
	}

	public global::System.Collections.Generic.List<global::System.Int32> GetSelectInviteContactIDs ()
	{
		// Reads the main adapter without checking the mode, so outside multi-selection it returns
		// whatever that adapter reports.
		return _adapter.GetSelectContactIDs ();
	}

	public bool OnQueryTextChange (string newText)
	{
		string newFilter;
		// Empty text is treated as no filter, which the checks below rely on.
		newFilter = (string.IsNullOrEmpty(newText) ? null : newText);
		if (((_searchFilter == null) && (newFilter == null))) {
			// Don't do anything if the filter is empty
			return true;
		}
		if (((_searchFilter != null) && (_searchFilter == newFilter))) {
			// Don't restart due to the SearchView polling
			return true;
		}
		_searchFilter = newFilter;
		// Restarting makes OnCreateLoader build a new query with the new filter.
		this.LoaderManager.RestartLoader (0, null, this);
		return true;
	}

	public bool OnQueryTextSubmit (string query)
	{
		// Submitting does nothing more, because each text change has already restarted the search.
		return true;
	}
}
}
