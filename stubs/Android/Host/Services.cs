// Part of the host: the system services a context hands out. They keep state only.
using Android.Content;
using Android.OS;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        object CreateService(string name, Context context)
        {
            switch (name)
            {
                case Context.PowerService: return new PowerManager();
                case Context.VibratorService: return new Vibrator();
                case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
                case Context.AudioService: return new Android.Media.AudioManager();
                case Context.NotificationService: return new Android.App.NotificationManager();
                case Context.LayoutInflaterService: return Android.Views.LayoutInflater.From(context);
                // Any service not listed gives null here, though a device serves many more.
                default: return null;
            }
        }
    }
}
