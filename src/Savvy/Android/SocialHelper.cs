// TEMP skeleton (step 7 replaces it)
namespace Savvy.Android
{
	public static class SocialHelper
	{
		public enum ShareResult { Done, Cancelled, Failed }
		public static Xamarin.Social.Service Facebook { get { throw new System.NotImplementedException(); } }
		public static Xamarin.Social.Service Twitter { get { throw new System.NotImplementedException(); } }
		public static void Share(global::Android.App.Activity activity, string message, string link, global::Android.Graphics.Bitmap image, Xamarin.Social.Service service, System.Action done, System.Action cancelled, System.Action failed) { throw new System.NotImplementedException(); }
	}
}
