using Android.App;
using Android.Content;
using NLog;

[assembly: Permission(Name = "@PACKAGE_NAME@.permission.C2D_MESSAGE")]
[assembly: UsesPermission(Name = "android.permission.WAKE_LOCK")]
[assembly: UsesPermission(Name = "android.permission.GET_ACCOUNTS")]
[assembly: UsesPermission(Name = "android.permission.INTERNET")]
[assembly: UsesPermission(Name = "com.google.android.c2dm.permission.RECEIVE")]

namespace Savvy.Android
{
    /// <summary>
    /// Only senders holding the c2dm SEND permission can deliver here. The three filters cover
    /// messages, registration replies and retries.
    /// </summary>
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "com.bridelin.Savvy" })]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[] { "com.bridelin.Savvy" })]
    [IntentFilter(new string[] { "com.google.android.gcm.intent.RETRY" }, Categories = new string[] { "com.bridelin.Savvy" })]
    public class GCMReceiver : BroadcastReceiver
    {
        private static Logger logger = LogManager.GetLogger("GCMReceiver");

        public GCMReceiver()
        {
        }

        public override void OnReceive(Context context, Intent intent)
        {
            logger.Info("Received intent: {0}", intent.Extras.ToDictionary());

            // The work is moved to the IntentService with a wake lock held, so OnReceive returns
            // quickly and the device stays awake until the service runs.
            GCMIntentService.RunIntentInService(context, intent);
            SetResult(Result.Ok, null, null);
        }
    }
}
