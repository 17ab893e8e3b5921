using System;
using Activity = Android.App.Activity;
using Android.Graphics;
using NLog;
using Xamarin.Social;
using Xamarin.Social.Services;

namespace Savvy.Android
{
	/// <summary>
	/// Shares a message, a link and an image through a social service's share screen, and tells
	/// the caller whether the share was done, cancelled or failed.
	/// </summary>
	public static class SocialHelper
	{
		public enum ShareResult { Done, Cancelled, Failed }

		static Logger logger = LogManager.GetLogger ("SocialHelper");

		public static readonly Service Facebook = new FacebookService { ClientId = FacebookHelper.FacebookAppId };

		public static readonly Service Twitter = new TwitterService { ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY", ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET" };

		/// <summary>
		/// Done or cancelled is reported when the share screen ends; a share that cannot be
		/// prepared or shown is reported failed at once.
		/// </summary>
		public static void Share (Activity activity, string message, string link, Bitmap image, Service service, Action done, Action cancelled, Action failed)
		{
			try {
				var item = new Item { Text = message };
				item.Links.Add (new Uri (link));
				item.Images.Add (new ImageData (image));
				var intent = service.GetShareUI (activity, item, result => {
					if (result == Xamarin.Social.ShareResult.Done)
						done ();
					else
						cancelled ();
				});
				activity.StartActivity (intent);
			} catch (Exception e) {
				logger.Error ("Share through {0} failed: {1}", service.Title, e.Message);
				failed ();
			}
		}
	}
}
