/*
 * Shows calling rates for one country. Start registers the country as a parameter on the
 * application and then launches the activity. OnCreate gets the parameters back into the Country
 * property before it creates CountryRatesFragment, which reads Country when it builds its view.
 * The options menu is rebuilt each time it is prepared. Its call item goes back to the main
 * activity's account tab.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Views;
using GenesisShared;

namespace Savvy.Android
{
	[Activity (Label = "Country Calling Rates", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation, Theme = "@style/Theme.Blue")]			
	public class CountryRatesActivity : C3Activity
	{
		private CountryRatesFragment _mainFragment;
		
		public CountryRatesActivity() : base()
		{
			// Country stays null until OnCreate gets back the parameters that Start registered.
			this.Country = null;
		}
		/// <summary>
		/// The context must be an Activity whose Application is a SavvyApp. The parameters are
		/// keyed by this activity type, under "Country".
		/// </summary>
		public static void Start(Context context, C3Country country)
		{
			((context as Activity).Application as SavvyApp).RegisterActivityParameters(
				typeof(CountryRatesActivity),
				new Dictionary<string, object>() { {"Country", country} }
			);
			var intent = new Intent(context, typeof(CountryRatesActivity));
			context.StartActivity(intent);
			
		}
		
		public C3Country Country {get;set;}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.CountryRatesActivity);
			
			(this.Application as SavvyApp).RetrieveActivityParameters(this, _mainFragment, true);
			// The fragment is created only after Country has been restored, because its
			// OnCreateView reads activity.Country.
			_mainFragment = new CountryRatesFragment ();
			FragmentManager.BeginTransaction ().Replace (Resource.Id.container, _mainFragment).Commit ();

			this.SetupActionBar (Resource.String.country_calling_rates, true);
		}
		
		#region Menu
		/// <summary>
		/// The menu is cleared and inflated again on every prepare. Returning true keeps it shown.
		/// </summary>
		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
			menu.Clear ();
			MenuInflater.Inflate(Resource.Menu.CountryRatesActivityOptionsMenu, menu);	
			return true;
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId)
			{
			// Up acts as back. Like the call item, it falls through to return true as handled.
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				break;
			case Resource.Id.action_call:
				// Returns to the main activity's account tab, clearing this screen off the stack.
				this.ReOpenSavvyMainActivityAndClearTop((int)GenesisApp.MainActivity.Tabs.TAB_ACCOUNT);
				break;
			default:
				// Items not handled here go to the base class.
				return base.OnOptionsItemSelected(item);
			}

			return true;
		}
		#endregion Menu
		
		static NLog.Logger logger = NLog.LogManager.GetLogger ("CountryRatesActivity");
	}
}
