/*
 * Shows a single web page in a full-screen WebView under an action bar. Start registers the URL
 * and optional title resource id under this activity's type in SavvyApp and starts it. OnCreate
 * reads those parameters back before loading the page and setting the title. The action bar's Home
 * button behaves like the back button.
 */
using System.Collections.Generic;

using MonoTouch.UIKit;

using GenesisShared;
using Android.Webkit;
using NLog;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Savvy.Android
{
	[Activity (Label="Web View", ScreenOrientation=ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, Theme="@style/Theme.Blue")]			
	public class WebViewActivity : C3Activity
	{
		public WebViewActivity ()
		{
			Url = null;
			this.Title = null;
		}

		public static void Start(global::Android.Content.Context context, string url, int? titleId=null)
		{
			var app = (context as global::Android.App.Activity).Application as SavvyApp;
			app.RegisterActivityParameters(typeof(WebViewActivity), new Dictionary<string,object>{{"Url", url}, {"TitleId", titleId}});

			var intent = new global::Android.Content.Intent(context, typeof(WebViewActivity));
			context.StartActivity(intent);
		}

		public string Url { get; set; }
		public int? TitleId { get; set; }

		static Logger logger = LogManager.GetLogger("WebViewActivity");

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			(this.Application as SavvyApp).RetrieveActivityParameters(this);
			SetContentView (Resource.Layout.WebView);

			var webView = FindViewById<WebView> (Resource.Id.webView);
			webView.LoadUrl(Url);

			this.SetupActionBar(TitleId);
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
	}
}
