using Android.App;
using Android.Content;
using GenesisShared;
using NLog;

namespace Savvy.Android
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { "android.net.conn.CONNECTIVITY_CHANGE" })]
    public class NetworkReceiver : BroadcastReceiver
    {
        private static Logger logger = LogManager.GetLogger("NetworkReceiver");

        public NetworkReceiver()
        {
        }

        public override void OnReceive(Context context, Intent intent)
        {
            logger.Info("Received intent: {0}", intent.Extras.ToDictionary());

            // Every connectivity change, whatever its extras, triggers a reachability check with
            // null arguments.
            EventHub.Instance.HandleReachabilityChanged(null, null);
        }
    }
}
