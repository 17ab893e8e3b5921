// Part of the host: the system services a context hands out. They keep state only.
using Android.Content;
using Android.OS;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        public Android.Net.ConnectivityManager Connectivity => (Android.Net.ConnectivityManager)GetSystemService(Context.ConnectivityService, null);

        object CreateService(string name, Context context)
        {
            switch (name)
            {
                case Context.PowerService: return new PowerManager();
                case Context.VibratorService: return new Vibrator();
                case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
                case Context.AudioService: return new Android.Media.AudioManager();
                case Context.NotificationService: return new Android.App.NotificationManager();
                case Context.TelephonyService: return new Android.Telephony.TelephonyManager();
                case Context.LayoutInflaterService: return Android.Views.LayoutInflater.From(context);
                default: return null;
            }
        }
    }
}
