/*
 * Hosts the add-credits screen. OnCreate puts an AddCreditsFragment into the container and sets up
 * the action bar with an up button. It then connects the shared store to this activity, and
 * OnDestroy disconnects it. The up button behaves like the back key.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Views;
using GenesisShared;
using Android.Gms.Analytics;

namespace Savvy.Android
{
	[Activity (Label = "Add Credits", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation, Theme = "@style/Theme.Blue")]			
	public class AddCreditsActivity : C3Activity
	{
		private AddCreditsFragment _mainFragment;
		
		public AddCreditsActivity() : base()
		{
		}
		public static void Start(Context context)
		{
			context.StartActivity(typeof(AddCreditsActivity));
		}
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.AddCreditsActivity);
			// A new fragment is made on every OnCreate, and Replace swaps out any fragment already
			// in the container.
			_mainFragment = new AddCreditsFragment ();
			FragmentManager.BeginTransaction ().Replace (Resource.Id.container, _mainFragment).Commit ();

			this.SetupActionBar(Resource.String.add_credits, true);

			// The store stays connected to this activity for its whole life. It is disconnected in
			// OnDestroy, before the base teardown runs.
			StateHub.Instance.Store.Connect(this);
		}

		protected override void OnDestroy()
		{
			StateHub.Instance.Store.Disconnect ();
			base.OnDestroy ();
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId)
			{
			// The action-bar home/up item is handled as a back press and is reported as handled.
			case global::Android.Resource.Id.Home:
				OnBackPressed ();
				return true;
			}
			
			return base.OnOptionsItemSelected (item);
		}
		
		static NLog.Logger logger = NLog.LogManager.GetLogger ("AddCreditsActivity");
	}
}
