/*
 * Base activity that keeps one tooltip per view id, dismisses them one at a time through
 * OnDismiss, and links lifecycle events to shared app state. OnResume and OnPause maintain
 * SavvyApp.TopActivity. OnStart and OnStop report to analytics and touch the shared hubs.
 * OnActivityResult sends request code 1001 to the store before falling back to the base handler.
 * Subclasses such as the contact picker get all of this by deriving from it.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using NLog;
namespace Savvy.Android
{
    [Activity(Label = "C3Activity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme = "@style/Theme.Blue")]			
    public class C3Activity : Activity, C3Tooltip.IListener
    {  
        static Logger logger = LogManager.GetLogger("C3Activity");

        /// <summary>
        /// Created lazily by AddTooltip and set back to null by OnDismiss once it is empty, so
        /// every reader must check for null.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, C3Tooltip> _tooltips;

        public C3Tooltip GetTooltip(View view)
        {
            C3Tooltip tooltip = null;
            // Views without an id all have View.NoId (-1), so they share one key and only one of
            // them can hold a tooltip.
            var foundit = _tooltips != null && _tooltips.TryGetValue(view.Id, out tooltip);
            return !foundit ? null : tooltip;
        }

        public bool AddTooltip(View view, C3Tooltip tooltip)
        {
            // A duplicate id returns false instead of letting Dictionary.Add throw.
            if(GetTooltip(view) != null)
            {
                return false;
            }

            if (_tooltips == null)
                _tooltips = new System.Collections.Generic.Dictionary<int, C3Tooltip>();

            _tooltips.Add(view.Id, tooltip);
            return true;
        }

        public void DismissTooltips()
        {
            // Passing null removes nothing; it only dismisses the first stored tooltip, or clears
            // the dictionary if it is empty.
            OnDismiss(null);
        }

        public void OnShow()
        {

        }

        public void OnDismiss(C3Tooltip dismissedTooltip)
        {
            if (_tooltips != null)
            {
                try
                {
                    if (dismissedTooltip != null)
                    {
                        _tooltips.Remove(dismissedTooltip.AnchorView.Id);
                    }

                    // On an empty dictionary FirstOrDefault yields a default pair whose Value is
                    // null, which selects the reset branch below.
                    var tooltip = _tooltips.FirstOrDefault().Value;

                    if (tooltip != null)
                    {
                        tooltip.Dismiss();
                    }
                    else
                    {
                        _tooltips = null;
                    }
                }
                catch (Exception ex)
                {
                    logger.Debug("Error happened when dismissing tooltip: ", ex);
                }
            }
        }

        protected override void OnStart() 
        {
            base.OnStart();

            logger.Debug("*****");
            logger.Debug("*****");
            logger.Debug("*****");
            logger.Debug("***** OnStart: {0}", GetType().FullName);
            logger.Debug("*****");
            logger.Debug("*****");
            logger.Debug("*****");

            GenesisShared.EventHub.Instance.RefreshServerAddresses();

            // Makes the hardware volume keys change the ring volume while this activity is in
            // front.
            VolumeControlStream = global::Android.Media.Stream.Ring;


            GenesisShared.GoogleAnalyticsHelper.GAInstance.ReportActivityStart (this);
        }
			
        protected override void OnResume()
        {
            base.OnResume();
            (Application as SavvyApp).TopActivity = this;
        }

        protected override void OnPause()
        {
            // Cleared only when it still points here, so an activity that has already registered
            // itself is not erased.
            if ((Application as SavvyApp).TopActivity == this)
            {
                (Application as SavvyApp).TopActivity = null;
            }
					
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            logger.Debug("***** OnStop");

            GenesisShared.StateHub.Instance.ReachabilityStatus = null;
            GenesisShared.GoogleAnalyticsHelper.GAInstance.ReportActivityStop (this);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Only request code 1001 with data goes to the store; everything else, including 1001
            // without data, reaches the base handler.
            if (requestCode==1001 && data!=null)
            {
                GenesisShared.StateHub.Instance.Store.HandlePurchaseResult(requestCode, resultCode, data);
            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
