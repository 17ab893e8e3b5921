/*
 * Shows a country picker that returns the chosen country through a SavvyApp inter-activity event.
 * Start registers the callback and options under this activity's type, and OnCreate reads them
 * back before building lists. Rates load asynchronously, and only then are the indexed list and
 * its adapter created. Typing a search query swaps to a second, filtered list, and both lists
 * share one click handler that indexes _displayedItems. The indexed adapter maps between item
 * positions and section titles for fast scrolling and sticky headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using GenesisShared;

namespace Savvy.Android
{
	[Activity (Label = "Select Country", ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme="@style/Theme.Blue")]
	public class SelectCountryActivity : C3Activity
	{
		C3Country[] _allItems;
		C3Country[] _displayedItems;

		string[] _sections;
		int[] _positions;

		ListView _listView;
		ListView _listViewForSearch;
		SearchView _searchView;

		ProgressBar _loadProgressBar;

		public SelectCountryActivity()
		{
			ShowRate = false;
			KeepOpen = false;
		}

		public static void Start(global::Android.Content.Context context, EventHandler onCountrySelected, bool showRate = false, bool keepOpen = false)
		{
			SavvyApp app = (context as Activity).Application as SavvyApp;
			app.RegisterInterActivityEventHandlers(typeof(SelectCountryActivity), new Dictionary<string,EventHandler> {{"OnCountrySelected", onCountrySelected}}); 
			app.RegisterActivityParameters(typeof(SelectCountryActivity), new Dictionary<string,object>{{"ShowRate", showRate}, {"KeepOpen", keepOpen}});

			var intent = new global::Android.Content.Intent(context, typeof(SelectCountryActivity));
			context.StartActivity(intent);
		}

		public bool ShowRate { get; set; }
		public bool KeepOpen { get; set; }

		/// <summary>
		/// async void: the progress bar stays visible while rates load, and lifecycle methods such
		/// as OnCreateOptionsMenu can run before the lists exist.
		/// </summary>
		protected override async void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.SelectCountry);
			_loadProgressBar = FindViewById<ProgressBar>(Resource.Id.loadProgressBar);

			(Application as SavvyApp).RetrieveActivityParameters(this);

			this.SetupActionBar(Resource.String.SelectCountry, true);

			await GenesisShared.StateHub.Instance.Rate.LoadRatesAsync();

			_allItems = StateHub.Instance.Rate.AllCountries.ToArray();
			// Starts as the full list so clicks on the indexed list map straight to _allItems
			// positions; the search handler replaces it with the filtered array, and with the full
			// list again when the search is cleared.
			_displayedItems = _allItems;
			_sections = StateHub.Instance.Rate.SectionTitles.ToArray();
			_positions = StateHub.Instance.Rate.SectionPositions.ToArray();

			_listView = FindViewById<ListView> (Resource.Id.lstCountries);
			_loadProgressBar.Visibility = ViewStates.Gone;
			_listView.Adapter = new SelectCountryIndexedAdapter (this, _displayedItems, _sections, _positions, showRate: ShowRate);
			_listView.FastScrollEnabled = true;
			_listView.ItemClick += OnListItemClick;  

			_listViewForSearch = FindViewById<ListView>(Resource.Id.lstCountriesForSearch);
			_listViewForSearch.Visibility = ViewStates.Invisible;
			_listViewForSearch.ItemClick += OnListItemClick; 

		}


		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.SearchActionBar, menu);

			IMenuItem searchItem = menu.FindItem(Resource.Id.action_search);
			_searchView = new C3SearchView (this);
			_searchView.SetQueryHint(GetString(Resource.String.Search));

			_searchView.QueryTextChange += (s, e) => 
			{
				// Until the rates have loaded there are no lists to search or show.
				if (_allItems == null)
					return;
				if (!String.IsNullOrEmpty(e.NewText))
				{
					// Case-insensitive prefix match using the current culture, so "ge" keeps both
					// Germany and Georgia; a new adapter is built on every keystroke.
					_displayedItems = _allItems.Where(c => c.LocalizedName.StartsWith (e.NewText, true, null)).ToArray();
					_listViewForSearch.Adapter = new SelectCountryAdapter (this, _displayedItems, showRate: ShowRate);
					_listViewForSearch.Visibility = ViewStates.Visible;
					_listView.Visibility = ViewStates.Invisible;
				}
				else
				{
					// Clearing the query restores the full array, so positions on the indexed list
					// line up with _displayedItems again.
					_displayedItems = _allItems;
					_listViewForSearch.Visibility = ViewStates.Invisible;
					_listView.Visibility = ViewStates.Visible;
				}
			};

			searchItem.SetActionView (_searchView);

			return true;
		}


		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) 
			{
			case global::Android.Resource.Id.Home:
					OnBackPressed ();
					return true;
			}

			return base.OnOptionsItemSelected (item);
		}

		/// <summary>
		/// Shared by both lists; correct only while the visible list is built from the same array
		/// as _displayedItems.
		/// </summary>
		void OnListItemClick (object sender, AdapterView.ItemClickEventArgs args)
		{
			var selectedItem = _displayedItems[args.Position];
			(Application as SavvyApp).FireInterActivityEvent (this, "OnCountrySelected", new C3CountryEventArgs(selectedItem), !this.KeepOpen);
			// With KeepOpen the picker stays up after a selection, so further choices can be made.
			if (!KeepOpen)
				Finish();
		}
	}

	public class SelectCountryIndexedAdapter : SelectCountryAdapter, com.refractored.components.stickylistheaders.IStickyListHeadersAdapter, global::Android.Widget.ISectionIndexer
	{
		string[] _sections;
		int[] _positions;

		public SelectCountryIndexedAdapter (Activity context, C3Country[] items, string[] sections, int[] positions, bool showRate = false): base(context, items, showRate)
		{
			_sections = sections;
			_positions = positions;
		}

		/// <summary>
		/// Section titles are wrapped as Java strings because the fast-scroll indexer takes Java
		/// objects.
		/// </summary>
		public Java.Lang.Object[] GetSections()
		{
			Java.Lang.Object[] convertedSections = new Java.Lang.Object[_sections.Length];
			for (int i=0;i<_sections.Length;i++)
			{
				convertedSections[i] = new Java.Lang.String(_sections[i]);
			}
			return convertedSections;
		}

		public int GetPositionForSection(int section)
		{
			return _positions[section];
		}

		/// <summary>
		/// Takes the first section whose start exceeds the position and steps back one; with starts
		/// [0, 5, 12], position 7 stops at index 2 and returns 1, and position 20 finds none and
		/// returns the last index, 2. Starts must be ascending.
		/// </summary>
		public int GetSectionForPosition(int position)
		{
			for (int i=0;i<_positions.Length;i++)
			{
				if (_positions[i] > position)
					return i == 0 ? 0 : i - 1;
			}
			return _positions.Length - 1;
		}

		public View GetHeaderView(int position, View convertView, ViewGroup parent)
		{
			HeaderViewHolder holder = null;

			// A recycled header view already carries its holder in Tag, so the lookup of the
			// TextView happens only when a view is first inflated.
			if (convertView == null)
			{
				holder = new HeaderViewHolder ();
				convertView = _context.LayoutInflater.Inflate (Resource.Layout.ListSectionHeader, parent, false);
				holder.Text1 = convertView.FindViewById<TextView> (Resource.Id.txtSection);
				convertView.Tag = holder;
			} 
			else 
			{
				holder = convertView.Tag as HeaderViewHolder;
			}

			holder.Text1.Text = _sections[GetSectionForPosition(position)];

			return convertView;
		}

		public long GetHeaderId(int position)
		{
			// Rows in the same section share a title and so share a header id, which groups them
			// under one sticky header.
			return _sections[GetSectionForPosition(position)].GetHashCode();
		}
	}

	/// <summary>
	/// Plain adapter over a fixed array, used directly for search results and as the base of the
	/// indexed adapter.
	/// </summary>
	public class SelectCountryAdapter : BaseAdapter<C3Country>
	{
		bool _showRate;

		protected Activity _context;
		protected C3Country[] _items;

		public SelectCountryAdapter(Activity context, C3Country[] items, bool showRate = false)
		{
			_showRate = showRate;
			_context = context;
			_items = items;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override C3Country this[int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
			get { return _items.Length; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			// A recycled row is reused as is; all three fields are overwritten below so no stale
			// values remain.
			if (view == null) view = _context.LayoutInflater.Inflate(Resource.Layout.CountryRow, null);

			var item = _items[position];
			view.FindViewById<TextView>(Resource.Id.txtCountry).Text = item.LocalizedName;
			view.FindViewById<ImageView>(Resource.Id.countryFlag).SetImageBitmap(item.GetFlagIcon(_context));

			var rateText = view.FindViewById<TextView>(Resource.Id.txtRate);
			if (_showRate)
				rateText.Text = GenesisShared.C3Rate.FormatCallingRate(Math.Min(item.Landline, item.Mobile), addCents:true);
			else
				rateText.Text = "+" + item.Prefix;

			return view;
		}
	}

}
