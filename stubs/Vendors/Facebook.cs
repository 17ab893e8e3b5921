// Plain stand-in for the Facebook SDK's app events behind FacebookHelper: counts activations.
using Android.Content;

namespace Xamarin.Facebook.AppEvents
{
    public static class AppEventsLogger
    {
        public static int ActiveCount { get; private set; }
        public static void ActivateApp(Context context, string applicationId) => ActiveCount++;
        public static void DeactivateApp(Context context, string applicationId) => ActiveCount--;
    }
}
