/*
 * Gives Android Fragments an iOS UIViewController-like surface. In OnCreateView the layout from
 * GetLayoutIdentifier is inflated, then SetupView fills Outlet properties and records the root
 * view, and only after that does ViewDidLoad run. OnResume and OnPause map to the appear and
 * disappear hooks. Navigation goes through PerformSegueWithData, which tries handler methods on
 * the hosting activity by reflection before starting an activity named after the segue, and passes
 * data and event handlers through SavvyApp keyed by the target activity type.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Savvy.Android;
using NLog;
using System.Collections.Generic;
using System.Reflection;
using GenesisShared;
using MonoTouch.Foundation;

namespace Savvy.Android
{
	public class NSLayoutConstraint : MonoTouch.UIKit.NSLayoutConstraint
	{
	}

	public class AVAudioPlayer : global::Android.Media.MediaPlayer
	{
	}

	public class UINavigationItem
	{
		public bool HidesBackButton { get; set; }
	}



	public class UIViewController : global::Android.App.Fragment
	{
		/// <summary>
		/// Set by SetupView; until then AddFrostedBackdrop does nothing.
		/// </summary>
		private MonoTouch.UIKit.UIView _rootView;

		public UIViewController()
		{
		}

		public UIViewController(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public UIViewController(IntPtr handle)
		{
		}

		public virtual void ViewDidLoad() {}
		public virtual void ViewWillAppear (bool animated) {}
		public virtual void ViewDidAppear (bool animated) {}
		public virtual void ViewWillDisappear (bool animated) {}
		public virtual void ViewDidDisappear (bool animated) {}
		public virtual void PrepareForSegue (Savvy.Android.UIStoryboardSegue segue, MonoTouch.Foundation.NSObject sender) {}

		/// <summary>
		/// Each read returns a fresh UINavigationItem, so values set on it are not kept between
		/// reads.
		/// </summary>
		public UINavigationItem NavigationItem { get { return new UINavigationItem (); } }
		public UIViewController PresentedViewController { get; set; }

		public void DismissViewController(bool animated, Action completionHandler) 
		{ 
			logger.Info("Dismissing activity: {0}", this.Activity.Class.SimpleName);
			try
			{
				// Presented controllers are dismissed recursively before this activity finishes,
				// and any exception from that chain is swallowed so Finish still runs.
				if (PresentedViewController != null)
				{
					PresentedViewController.DismissViewController(true, null);
					PresentedViewController = null;
				}
			}
			catch(Exception)
			{}

			this.Activity.Finish();
			// The completion runs right after Finish is requested, not after the activity has
			// actually closed.
			if (completionHandler != null) completionHandler ();
		}

		public void UnwindViewController(string target) 
		{
			// The target resolves to a type in Savvy.Android; ClearTop with SingleTop returns to
			// an existing instance in the task and closes the activities above it.
			var intent = new Intent(this.Activity, Type.GetType("Savvy.Android." + target));
			intent.AddFlags (ActivityFlags.ClearTop | ActivityFlags.SingleTop);
			this.Activity.StartActivity (intent); 
		}

		public void UseTransparentNavBar() { }
		public void SetBackdrop(MonoTouch.UIKit.UIImage customImage) 
		{
			AddFrostedBackdrop (customImage);
		}

		public void AddFrostedBackdrop(MonoTouch.UIKit.UIImage backdropImage = null) 
		{ 
			if (_rootView != null)
			{
				AddFrostedBackdropToView (backdropImage, _rootView, GravityFlags.Fill);
			}
		}

		public void AddFrostedBackdropToView(MonoTouch.UIKit.UIImage backdropImage, MonoTouch.UIKit.UIView targetView, GravityFlags gravityFlag) 
		{ 
			BitmapDrawable backdrop = null;
			// Blurs at scale 2 and crops to the target view's bounds; with no bitmap, or if
			// blurring returns null, the blank background is used instead.
			if (backdropImage != null && backdropImage.Bitmap != null)
			{
				backdrop = backdropImage.Blur(applyStackBlur: true, scale:2.0f);
				if (backdrop != null)
				{
					backdrop = backdrop.Crop(targetView.View);
				}
			}

			AddBackdropToView (backdrop, targetView, gravityFlag);
		}

		void AddBackdropToView(BitmapDrawable backdropImage, MonoTouch.UIKit.UIView targetView, GravityFlags gravityFlag) 
		{ 
			if (backdropImage != null) 
			{
				backdropImage.Gravity = gravityFlag;
				// An alpha of 100 out of 255 draws the backdrop at about 39% opacity.
				backdropImage.SetAlpha(100);
				targetView.View.SetBackgroundDrawable (backdropImage);
			} 
			else 
			{
				targetView.View.SetBackgroundResource(Resource.Drawable.blank_background);
			}
		} 

		/// <summary>
		/// Shows the error; the action runs when the user dismisses it.
		/// </summary>
		public void ReportError(string errorMessage, Action action)
		{
			this.Activity.ShowMessage(StringExtension.T("Error", "Error"), errorMessage, action);
		}

		public void InvokeOnMainThread(Action action) 
		{
			// Once the fragment is detached, Activity is null and the action is dropped without
			// running.
			if (this.Activity != null)
				this.Activity.RunOnUiThread (action);
		}

		public void PerformSegueWithData(string segueId, Dictionary<string, object> data, Dictionary<string, EventHandler> events=null, bool noHistory=false) 
		{ 
			// Tried in order: a method on the activity named "HandleSegue" plus the id, taking
			// data and events; then a general HandleSegue that also takes the id; then an activity
			// type named after the id. For "SelectCountry" the last step starts
			// Savvy.Android.SelectCountryActivity.
			var meth = this.Activity.GetType ().GetMethod ("HandleSegue" + segueId);
			if (meth != null)
			{
				meth.Invoke (this.Activity, new object[]{ data, events });
				return;
			}

			meth = this.Activity.GetType ().GetMethod ("HandleSegue");
			if (meth != null)
			{
				meth.Invoke (this.Activity, new object[]{ segueId, data, events });
				return;
			}

			var t = Type.GetType("Savvy.Android." + segueId + "Activity");
			if (t != null)
			{
				var intent = new Intent (this.Activity, t);
				if (data != null)
				{
					// Data and handlers are registered under the target type before the start, so
					// the new activity can pick them up from SavvyApp when it is created.
					var app = this.Activity.Application as SavvyApp;
					app.RegisterActivityParameters(t, data);
				}
				if (events != null)
				{
					var app = this.Activity.Application as SavvyApp;
					app.RegisterInterActivityEventHandlers(t, events);
				}
				StartActivity (intent);
				// With noHistory the current activity finishes after the new one is started, so
				// back does not return to it.
				if (noHistory)
					this.Activity.Finish ();
			}
		}
		public void PrepareForSegueWithData(UIStoryboardSegue segue, MonoTouch.Foundation.NSObject sender) {}

		public void MakePurchase(Action success, Action cancelled) 
		{
			ActivityExtension.MakePurchase (this.Activity, success, cancelled);
		}

		public MonoTouch.UIKit.UIView CaptureScreenAsView() { return null; }


		public static void ShowNetworkActivity(Activity activity) 
		{
			activity.SetProgressBarIndeterminateVisibility(true);
		}

		public static void DismissNetworkActivity(Activity activity) 
		{
			activity.SetProgressBarIndeterminateVisibility(false);
		}

		public void ConfirmAction(string title, string message, Action action=null, string actionButtonText=null, string nonActionButtonText=null) 
		{			
			ActivityExtension.ConfirmAction (this.Activity, title, message, action, actionButtonText, nonActionButtonText);
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// SetupView must run before ViewDidLoad so that outlets are already filled when
			// subclasses use them.
			var view = (ViewGroup)inflater.Inflate (GetLayoutIdentifier (), container, false);
			SetupView (view);
			ViewDidLoad ();
			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Both hooks fire back to back after the fragment resumes, always with animated false.
			ViewWillAppear (false);
			ViewDidAppear (false);
		}

		public override void OnPause()
		{
			base.OnPause();
			ViewWillDisappear (false);
			ViewDidDisappear (false);
		}

		public MonoTouch.UIKit.UIView WrapNativeWidget(View widget)
		{
			if (widget == null)
				return null;

			// Exact type comparisons: a subclass of TextView or Button matches none of these and
			// yields null.
			if (widget.GetType() == typeof(TextView))
				return new MonoTouch.UIKit.UILabel((TextView)widget);
			if (widget.GetType () == typeof(Button))
				return new MonoTouch.UIKit.UIButton ((Button)widget);
			if (widget.GetType () == typeof(ImageButton))
				return new MonoTouch.UIKit.UIButton ((ImageButton)widget);
			if (widget.GetType () == typeof(ImageView))
				return new MonoTouch.UIKit.UIImageView ((ImageView)widget);

			return null;
		}

		public virtual int GetLayoutIdentifier()
		{
			return 0;
		}

		public virtual void SetupView(ViewGroup vg)
		{
			// Outlets are connected first; the root view wrapper is created only afterwards.
			ConnectWidgetsToOutlets (vg);
			_rootView = new MonoTouch.UIKit.UIView (vg);
		}

		/// <summary>
		/// A property marked Outlet, public or not, is filled from the view whose tag equals the property
		/// name; a matching native type is set directly, otherwise a wrapper, and unmatched
		/// properties stay unset.
		/// </summary>
		private void ConnectWidgetsToOutlets(ViewGroup rootView)
		{
			var properties = this.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			foreach (var prop in properties)
			{
				var attrs = prop.GetCustomAttributes (false);
				foreach (var attr in attrs)
				{
					if (attr is OutletAttribute) {
						View view = rootView.FindViewWithTag(prop.Name);
						if (view != null) {
							// A property typed as the exact native class gets the view itself; any
							// other type gets a UIKit wrapper.
							if (view.GetType () == prop.PropertyType) {
								prop.SetValue (this, view);
							} else {
								var wrappedView = WrapNativeWidget (view);
								if (wrappedView != null)
								{
									prop.SetValue (this, wrappedView);
								}
							}
						}
						// Stops after the first Outlet attribute, so a property is looked up at
						// most once.
						break;
					}
				}
			}
		}

		static Logger logger = LogManager.GetLogger("UIViewController");

	}
}
