/*
 * Hosts the account screen: it inflates the account layout, places the detail and menu fragments
 * into their containers, wires the floating button to start a call and supplies its own options
 * menu. The child fragments are added only when the layout holds both container frames. Each start
 * logs the screen view to analytics.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using GenesisAndroid;
using GenesisShared;
using Android.Media;
using Android.Gms.Auth.Api;
using Android.Util;
using Android.Gms.Common.Apis;
using Android.Gms.Plus.Model.People;
using Android.Gms.Plus;
using Android.Accounts;
using Android.Locations;
using Android.Preferences;
using Android.Graphics;
using Android.Runtime;

namespace Savvy.Android
{
    [ActivityAttribute(Label = "Account")]
    public class AccountHomeFragment : Fragment
    {
        public AccountHomeFragment()
        {
            // Required empty public constructor
        }

        public AccountHomeFragment(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflate the layout for this fragment
            View view = inflater.Inflate(Resource.Layout.fragment_account, container, false);

            try
            {
                // Both frames are checked first; if either is missing, no child fragment is
                // placed.
                if (view.FindViewById<FrameLayout>(Resource.Id.detail_fragment_container) != null
                    && view.FindViewById<FrameLayout>(Resource.Id.menu_fragment_container) != null)
                {
                    FragmentManager.BeginTransaction()
                        .Replace(Resource.Id.detail_fragment_container, new AccountDetailFragment())
                        .Replace(Resource.Id.menu_fragment_container, new AccountMenuFragment())
                        .Commit();
                }
            }
            catch (Exception)
            {
            }

            // Each tap starts the calling flow from the host activity.
            view.FindViewById<ImageView>(Resource.Id.float_button)
                .Click += (a, c) => CallService.StartCalling(Activity);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Declaring an options menu is what makes the framework call OnPrepareOptionsMenu for
            // this fragment.
            SetHasOptionsMenu(true);
        }

        public override void OnStart()
        {
            base.OnStart();

            GoogleAnalyticsHelper.LogScreen("Account");
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            // Clearing first drops any items already in the menu, so repeated preparation leaves
            // only the account menu's items instead of stacking copies.
            menu.Clear();
            var inflater = new MenuInflater(Activity);
            inflater.Inflate(Resource.Menu.account, menu);
        }
    }
}
