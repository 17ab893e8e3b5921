/*
 * Shows a minutes-left alert and lets the user continue or buy credits; the Android activity at
 * the end hosts the controller as its fragment. The controller picks its title, subtitle and alert
 * sound from RemainingMinutes, vibrates unless the alert is automatic, and sets a frosted backdrop
 * from the contact's avatar when there is a contact. Each exit path (continue, close, a touch on
 * the root layout, either purchase callback or the automatic timer) dismisses the controller and
 * passes OnContinue to the dismissal. The activity fills the controller's parameters through the
 * app object before the fragment transaction, and keeps the shared store connected from creation
 * to destruction.
 */
using System;
using Android.Content.PM;
using System.Timers;

using GenesisAndroid;
using GenesisShared;
using GenesisShared.CallCore;
using Android.Views;
using NLog;
using Android.OS;

namespace Savvy.Android
{
    public class BalanceCheckVC : UIViewController
    {
        public const string SEGUE = "BalanceCheck";

        protected const string ScreenName = "Balance Check";

        public BalanceCheckVC()
        {
        }

        public BalanceCheckVC(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public BalanceCheckVC(IntPtr handle)
            : base(handle)
        {
        }

        public bool AutoDismiss { get; set; }
        public GenesisAndroid.C3Contact Contact { get; set; }
        public int RemainingMinutes { get; set; }
        public Action OnContinue { get; set; }

        private Timer _autoDismissTimer;

        #region Controller Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            UseTransparentNavBar();

            PurchaseHelper.PrepareButton(AddCreditsButton);

            ContinueButton.RoundCornerBorder(global::MonoTouch.UIKit.UIColor.White);

            // Zero and negative counts both take this branch: the continue button is taken out of
            // the view and the high alert sound plays.
            if (RemainingMinutes <= 0)
            {
                ContinueButton.RemoveFromSuperview();
                AdjustLayout();

                TitleLabel.Text = "No Minutes Left".T("NoMinutesLeft");
                SubtitleLabel.Text = "Add more credits to continue\nyour call.".T("add_more_credits_to_continue_your_call");
                C3AudioManager.Instance.PlayHighAlertSound();
            }
            else
            {
                ContinueButton.Hidden = false;

                // For example 1 gives the singular title, and 5 gives the plural format with 5 in
                // its placeholder.
                TitleLabel.Text = RemainingMinutes == 1
                    ? "1 Minute Left".T("OneMinuteLeft")
                    : string.Format("{0} Minutes Left".T("NumberMinutesLeft"), RemainingMinutes);
                SubtitleLabel.Text = "Would you like to add more credits?".T("LikeAddMoreCredits");
                C3AudioManager.Instance.PlayLowAlertSound();
            }

            // Vibrate if this isn't automatic
            if (!AutoDismiss)
            {
                // Vibration only comes with alerts that wait for the user; automatic ones get the
                // sound alone.
                StateHub.Instance.Device.Vibrate();
            }

            // Determine the appropriate backdrop image
            if (Contact != null)
            {
                AddFrostedBackdrop(Contact.GetAvatarOriginal());
            }
            else
            {
                AddFrostedBackdrop(null);
            }

            // Button Handlers
            ContinueButton.TouchUpInside += (sender, e) =>
            {
                DismissViewController(true, OnContinue);
            };

            AddCreditsButton.TouchUpInside += (sender, e) =>
            {
                // Both purchase callbacks dismiss the same way, so OnContinue runs whichever one
                // MakePurchase invokes.
                MakePurchase(() =>
                {
                    DismissViewController(true, OnContinue);
                }, () =>
                {
                    DismissViewController(true, OnContinue);
                });
            };
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            // An automatic alert closes itself 15 seconds after it first appears and then runs
            // OnContinue; appearing again on a resume starts no other timer.
            if (AutoDismiss && _autoDismissTimer == null)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so the dismissal is
                // marshalled to the main thread; the timer closes itself on its first tick and the
                // field stays set, so it fires once per controller.
                var timer = _autoDismissTimer = new Timer(15 * 1000);
                timer.Elapsed += (source, e) =>
                {
                    timer.Close();
                    timer.Dispose();
                    InvokeOnMainThread(() =>
                    {
                        DismissViewController(true, OnContinue);
                    });
                };
                timer.Enabled = true;
            }
        }

        [global::MonoTouch.Foundation.Action("Close:")]
        void Close(global::MonoTouch.UIKit.UIBarButtonItem sender)
        {
            DismissViewController(true, OnContinue);
        }

        private void AdjustLayout()
        {
        }

        #endregion

        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.UIButton AddCreditsButton { get; set; }


        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.NSLayoutConstraint AddCreditsButtonBottomSpace { get; set; }


        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.UIButton ContinueButton { get; set; }


        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.NSLayoutConstraint ContinueButtonBottomSpace { get; set; }


        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.UILabel SubtitleLabel { get; set; }


        [global::MonoTouch.Foundation.Outlet]
        global::MonoTouch.UIKit.UILabel TitleLabel { get; set; }

        public override int GetLayoutIdentifier()
        {
            return Resource.Layout.BalanceCheckVC;
        }

        public override void SetupView(global::Android.Views.ViewGroup rootView)
        {
            base.SetupView(rootView);

            // A touch-down anywhere on the root layout behaves like the close action.
            rootView.AddTouchDownHandler(Resource.Id.root_layout, () => this.Close(null));
        }
    }

    [global::Android.App.ActivityAttribute(Label = "Balance Check", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.KeyboardHidden | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class BalanceCheckActivity : C3Activity
    {
        private BalanceCheckVC _mainFragment;
        public BalanceCheckActivity() : base()
        {
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // Set our view from the "main" layout resource 
            SetContentView(Resource.Layout.activity_balance_check);

            // The controller is built here and given its parameters by RetrieveActivityParameters
            // before the transaction places it in fragment_container.
            _mainFragment = new BalanceCheckVC(IntPtr.Zero);
            (Application as SavvyApp).RetrieveActivityParameters(this, _mainFragment, true);

            var transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.fragment_container, _mainFragment);
            transaction.Commit();

            // Paired with the Disconnect in OnDestroy.
            StateHub.Instance.Store.Connect(this);
        }

        protected override void OnDestroy()
        {
            StateHub.Instance.Store.Disconnect();
            base.OnDestroy();
        }

        /// <summary>
        /// Back presses are ignored, so the alert closes only through its own buttons, the root
        /// touch or the timer.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
