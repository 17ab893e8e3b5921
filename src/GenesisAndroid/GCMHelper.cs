/*
 * Asks the legacy cloud-messaging service for a push registration and, once an answer comes back
 * through EventHub, hands the registration ID to device provisioning. RegisterGCM subscribes two
 * one-shot handlers to EventHub and then sends the registration intent. Whichever handler runs
 * first removes both subscriptions, and only the success path calls StartProvisioning.
 * CheckPlayServices stands apart and reports whether Google Play services are usable on this
 * device.
 */
using Android.App;
using Android.Content;
using NLog;
using GenesisShared;
using GenesisShared.CallCore;
using Android.OS;

namespace GenesisAndroid
{
    public static class GCMHelper
    {
        private static readonly string SenderID = "YOUR_GCM_SENDER_ID";
        private static Logger logger = LogManager.GetLogger("GCMHelper");

        public static bool CheckPlayServices(Context context)
        {
            int result = Android.Gms.Common.GooglePlayServicesUtil.IsGooglePlayServicesAvailable(context);
            bool available = result == Android.Gms.Common.ConnectionResult.Success;
            logger.Debug("CheckPlayServices: Available={0}", available);
            return available;
        }

        public static void RegisterGCM(Context context)
        {
            logger.Debug("RegisterGCM");
            // Removing before adding keeps one subscription of each handler when RegisterGCM is
            // called again before an answer arrives; otherwise a single event could run
            // StartProvisioning twice.
            EventHub.Instance.PushNotificationsRegistered -= OnGCMRegistered;
            EventHub.Instance.PushNotificationsFailedToRegister -= OnGCMFailedToRegister;
            EventHub.Instance.PushNotificationsRegistered += OnGCMRegistered;
            EventHub.Instance.PushNotificationsFailedToRegister += OnGCMFailedToRegister;
            Intent intent = new Intent("com.google.android.c2dm.intent.REGISTER");
            intent.SetPackage("com.google.android.gsf");
            // The pending broadcast identifies this app to the registration service, and the
            // sender extra names the project allowed to push to it.
            intent.PutExtra("app", PendingIntent.GetBroadcast(Application.Context, 0, new Intent(), 0));
            intent.PutExtra("sender", SenderID);

            context.StartService(intent);
        }

        private static void OnGCMRegistered(string registrationId)
        {
            logger.Debug("OnGCMRegistered: RegistrationId={0}", registrationId);
            EventHub.Instance.PushNotificationsRegistered -= OnGCMRegistered;
            EventHub.Instance.PushNotificationsFailedToRegister -= OnGCMFailedToRegister;
            StateHub.Instance.Device.StartProvisioning(registrationId);
        }

        private static void OnGCMFailedToRegister(string error)
        {
            logger.Debug("OnGCMFailedToRegister: Error={0}", error);
            EventHub.Instance.PushNotificationsRegistered -= OnGCMRegistered;
            EventHub.Instance.PushNotificationsFailedToRegister -= OnGCMFailedToRegister;
        }
    }
}
