using Android.Content;

namespace Savvy.Android
{
	/// <summary>
	/// Tells the Facebook SDK when the app comes to the front and leaves it (app events).
	/// </summary>
	public static class FacebookHelper
	{
		public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";

		public static void LogActivateApp(Context context)
		{
			Xamarin.Facebook.AppEvents.AppEventsLogger.ActivateApp (context, FacebookAppId);
		}

		public static void LogDeactivateApp(Context context)
		{
			Xamarin.Facebook.AppEvents.AppEventsLogger.DeactivateApp (context, FacebookAppId);
		}
	}
}
