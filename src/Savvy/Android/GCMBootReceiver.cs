using Android.App;
using Android.Content;
using NLog;

namespace Savvy.Android
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { "android.intent.action.BOOT_COMPLETED" })]
    public class GCMBootReceiver : BroadcastReceiver
    {
        private static Logger logger = LogManager.GetLogger("GCMBootReceiver");

        public GCMBootReceiver()
        {
        }

        // The boot intent is handed to GCMIntentService under a wake lock, and that service only
        // logs it.
        public override void OnReceive(Context context, Intent intent)
        {
            logger.Info("Received intent: {0}", intent.Extras.ToDictionary());
            GCMIntentService.RunIntentInService(context, intent);
            SetResult(Result.Ok, null, null);
        }
    }
}
