/*
 * Hosts a ContactListFragment as a contact picker whose behaviour depends on the shared
 * Helper.SavvyFilter values read in OnCreate. In single selection, the picked contact id is
 * returned to the caller. In toggle multi-selection with the no-Savvy-users or all-favorites
 * filter, a select-all button, a count title and a finish handler are wired up. Favourites editing
 * writes IsFavorite flags straight into the shared address book, while the other multi-select path
 * stores the chosen ids in Helper.SelectContactIDs and returns the filter values.
 * Helper.ToLastFilter is called on each exit path and again in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PhoneNumbers;
using NLog;
using GenesisShared;

namespace Savvy.Android
{
    [Activity(Label = "Select Contact", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]			
    /// <summary>
    /// Add to group page: select contact list
    /// </summary>
    public class SelectContactsActivity : C3Activity
    {
        static Logger logger = LogManager.GetLogger("selectContactsActivity");

        private ContactListFragment _selectContactsFragment;
        private Button _selectAllButton;

        /// <summary>
        /// Takes an Activity or a Fragment as a plain object; anything else, or a fragment not
        /// attached to an activity, starts nothing.
        /// </summary>
        public static void Start(object context)
        {
            Application application = null;
            Fragment fragment = null;
            Activity activity = context as Activity;
            if (activity != null)
            {
                application = activity.Application;
            }
            else
            {
                fragment = context as Fragment;
                if (fragment != null && fragment.Activity != null)
                {
                    application = fragment.Activity.Application;
                }
            }
            if(application!=null)
            {
                // The request code is the current contact filter cast to int, so the caller's
                // OnActivityResult sees that value as the request code.
                if (activity != null)
                    activity.StartActivityForResult(new Intent (activity, typeof(SelectContactsActivity)), (int)Helper.SavvyFilter.ContactFilter);
                else if (fragment != null)
                    fragment.StartActivityForResult(new Intent(fragment.Activity, typeof(SelectContactsActivity)), (int)Helper.SavvyFilter.ContactFilter);

            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.selectcontacts);

            (Application as SavvyApp).RetrieveActivityParameters (this, _selectContactsFragment, true);

            // The fragment is built before the mode branches, so each branch can attach its
            // handlers before the transaction below adds it.
            _selectContactsFragment = new ContactListFragment();

            _selectContactsFragment.OnItemChecked += () =>
                {
                    UpdateSelectAllButton();
            };

            if (Helper.SavvyFilter.ItemSelection == ContactListFilters.ItemSelections.ToggleMultiSelection)
            {
                /// invite contacts or select contacts: select all

                if (Helper.SavvyFilter.ContactFilter == ContactListFilters.ContactFilters.NoSavvyUsers || Helper.SavvyFilter.SearchFilters == ContactListFilters.SearchFilter.AllFavorites)
                {
                    _selectAllButton = FindViewById<Button>(Resource.Id.select_all_button);

					// Favourites editing hides the button, but its click and load handlers are
					// still attached.
					if (Helper.SavvyFilter.SearchFilters == ContactListFilters.SearchFilter.AllFavorites)
					{
						_selectAllButton.Visibility = ViewStates.Gone;
					}

                    _selectAllButton.Click += (sender, e) =>
                        {
                            _selectContactsFragment.InviteAll();
                            UpdateSelectAllButton();
								
                         };

                    _selectContactsFragment.OnLoadFinish+= (obj)=>
                    {
                        var res = Resources;
                        // The title string depends on the search filter: all favorites uses the
                        // phone text, WithEmail uses the email text, and any other filter uses the
                        // all-contacts text. The value from OnLoadFinish fills its format
                        // placeholder.
                        var titleID =Helper.SavvyFilter.SearchFilters==ContactListFilters.SearchFilter.AllFavorites? Resource.String.title_invite_to_call_by_phone : (Helper.SavvyFilter.SearchFilters == ContactListFilters.SearchFilter.WithEmail ? Resource.String.title_invite_to_call_by_email: Resource.String.title_invite_to_call_all);
                        FindViewById<TextView>(Resource.Id.title_invite_to_call).Text = string.Format(res.GetString(titleID),obj);
                    };

                    _selectContactsFragment.OnSelectMultipleOver+= async (List<int> obj) =>
                    {
						if (Helper.SavvyFilter.SearchFilters==ContactListFilters.SearchFilter.AllFavorites)
						{
							// Each FavoritesData entry maps a contact id to its new favourite
							// flag; ids not found in AllContacts are skipped.
							foreach(var item in Helper.FavoritesData)
							{
								var currentItem = StateHub.Instance.AddressBook.AllContacts.Find(op=>op.Id == item.Key);
								if(currentItem!=null )
								{
									currentItem.IsFavorite = item.Value;
								}
							}
							Helper.ToLastFilter();
							// This path finishes without SetResult, so the caller gets no Ok
							// result for favourites editing.
							Finish();
						}
						else
						{
							// The ids travel through the shared Helper.SelectContactIDs, while the
							// intent carries only the three filter values as ints.
							Helper.SelectContactIDs = obj;
							var intent = new Intent();
							intent.PutExtra ("ContactFilter", (int)Helper.SavvyFilter.ContactFilter);
							intent.PutExtra ("SearchFilters", (int)Helper.SavvyFilter.SearchFilters);
							intent.PutExtra ("ItemSelection", (int)Helper.SavvyFilter.ItemSelection);
							SetResult (Result.Ok, intent);
							Helper.ToLastFilter ();
							Finish ();
						}

                    };
						
                }
            }
            else 
            {
                // Single selection has no select-all button or title bar, so their container is
                // emptied.
                FindViewById<LinearLayout>(Resource.Id.action_bar_container).RemoveAllViews();
                _selectContactsFragment.OnSelectOver += (obj) => 
                {
                    var intent = new Intent();
                    // The picked contact id is returned under the ContactId extra.
                    intent.PutExtra ("ContactId", obj);
                    SetResult (Result.Ok, intent);
                    Finish();
                };
            }

            FragmentManager.BeginTransaction().Replace(Resource.Id.list_container, _selectContactsFragment).Commit();

            // enable the action bar back button
            this.SetupActionBar(Resource.String.select_contact_back_btn, true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Runs on every destruction, after any ToLastFilter already called by the finish or
            // back paths.
            Helper.ToLastFilter ();
        }
			
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // The up arrow goes through OnBackPressed so it gets the same filter handling
                    // as the Back key.
                    OnBackPressed();
                    break;

                default:
                    return base.OnOptionsItemSelected(item);
            }

            return true;
        }

        public override void OnBackPressed()
        {
            if (Helper.SavvyFilter.ItemSelection == ContactListFilters.ItemSelections.ToggleMultiSelection && Helper.SavvyFilter.SearchFilters==ContactListFilters.SearchFilter.AllFavorites)
            {
                // Leaving favourites editing by Back puts back the filter from before the picker
                // (all contacts), like the save path does.
                Helper.ToLastFilter();
            }

            base.OnBackPressed();
        }

        private void UpdateSelectAllButton()
        {
            // The button exists only in the no-Savvy-users and all-favorites multi-select mode, so
            // in other modes this does nothing.
            if (_selectAllButton != null && _selectContactsFragment != null)
            {
                // The text names the action the next tap takes: deselect all when everything is
                // selected, otherwise select all.
                _selectAllButton.Text = GetString(_selectContactsFragment.AllContactsSelected ? Resource.String.deselect_all : Resource.String.select_all);
            }
        }
    }
    }
