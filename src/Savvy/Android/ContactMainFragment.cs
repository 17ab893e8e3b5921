/*
 * A fragment with two tab buttons that switch between a list of all contacts and a list of app
 * users; isSelectSavvy holds the current tab. Each switch restyles the buttons and replaces the
 * child ContactListFragment inside contact_list_listview, after first setting Helper's show-all
 * choice. The child's OnListResume callback can force a return to the contacts tab when
 * Helper.RefreshContactList is set. In that case it also clears the shared address-book lists
 * before rebuilding.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using GenesisShared;
using NLog;
using Android.Gms.Analytics;
using Android.Widget;

namespace Savvy.Android
{
	public class ContactMainFragment : Fragment
	{
		private static Logger logger =  LogManager.GetLogger ("ContactMainFragment");
		private Button _savvyButton;
		private Button _contactsButton;

		public ContactMainFragment () : base()
		{

		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			logger.Debug ("ContactMainFragment OnCreate........");
			
			base.OnCreate (savedInstanceState);

			EventHub.Instance.ConnectXmpp ();
		}

		private bool isSelectSavvy = false;
		private View _layerView = null;


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflated view is kept so HideSwitchButton and ShowSwitchButton can toggle the
			// header later. Those methods need OnCreateView to have run first, or _layerView is
			// still null.
			_layerView = inflater.Inflate (Resource.Layout.contact_list_layout, container, false);

			_savvyButton = _layerView.FindViewById<Button> (Resource.Id.savvyButton);
			_contactsButton = _layerView.FindViewById<Button> (Resource.Id.contactsButton);

			_savvyButton.Click += OnButtonPress;
			_contactsButton.Click += OnButtonPress;

			ChangeTabBackground ();
			return _layerView;
		}

		public void HideSwitchButton()
		{
			_layerView.HideSubView (Resource.Id.contact_header_layout);
		}


		public void ShowSwitchButton()
		{
			_layerView.ShowSubView (Resource.Id.contact_header_layout, true);
		}
		


		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			// The child list is placed only here, once the view that holds its container exists.
			ChangeFragment ();
		}

		private void ChangeFragment()
		{
			var trans = FragmentManager.BeginTransaction ();
			// Helper's show-all mode is set before the new list fragment is created and committed.
			if (isSelectSavvy)
			{
				Helper.ToShowAllSavvy();
			}
			else{
				Helper.ToShowAllContact();
			}

			var contactFragment = new ContactListFragment ();
			contactFragment.OnListResume += () => {
				// if need refresh (while the contacts tab shows; else the next list resumes with it)
				if (Helper.RefreshContactList && IsAdded)
				{
					// update value
					Helper.RefreshContactList = false;

					//switch back to contact list
					isSelectSavvy = false;
					StateHub.Instance.AddressBook.AllContacts.Clear();
					StateHub.Instance.AddressBook.SavvyUsers.Clear();
					SelectTab();
				}
			};
			contactFragment.MainFragment = this;

			trans.Replace (Resource.Id.contact_list_listview, contactFragment);
			trans.Commit ();
		}


		public override void OnResume ()
		{
			base.OnResume ();
			((C3Activity)Activity).DismissTooltips();

		}
		void OnButtonPress (object sender, EventArgs e)
		{
			// A sender with any other id leaves the tab unchanged, but SelectTab still rebuilds
			// the list.
			switch ((sender as Button).Id) {
				case Resource.Id.savvyButton:
					isSelectSavvy = true;
				break;
				case Resource.Id.contactsButton:
					isSelectSavvy = false;
					break;
			}
			SelectTab ();
		}

		void SelectTab ()
		{
			ChangeTabBackground ();
			ChangeFragment ();
		}

		void ChangeTabBackground ()
		{
			// The last argument is true when the contacts tab is selected.
			Helper.ShowCorrectTabButtonBackground (_contactsButton, _savvyButton, !isSelectSavvy);
		}
	}
}
