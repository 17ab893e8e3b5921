using System;
using Android.App;
using Android.Content;
using Android.OS;
using GenesisShared;
using NLog;

namespace Savvy.Android
{
    [Service] //Must use the service tag
    class GCMIntentService : IntentService
    {
        private static Logger logger = LogManager.GetLogger("GCMIntentService");

        public GCMIntentService()
        {
        }

        /// <summary>
        /// Runs on the IntentService worker thread. Unknown actions are ignored, and the finally
        /// block releases the wake lock taken in RunIntentInService.
        /// </summary>
        protected override void OnHandleIntent(Intent intent)
        {
            logger.Info("OnHandleIntent: Received intent: {0}", intent.Extras.ToDictionary());

            try
            {
                Context context = this.ApplicationContext;
                string action = intent.Action;

                if (action.Equals("com.google.android.c2dm.intent.REGISTRATION"))
                {
                    GCMRegistration(context, intent);
                }
                else if (action.Equals("com.google.android.gcm.intent.RETRY"))
                {
                    GCMRegistrationRetry(context, intent);
                }
                else if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                {
                    GCMMessage(context, intent);
                }
                else if (action.Equals("android.intent.action.BOOT_COMPLETED"))
                {
                    BootCompleted(context, intent);
                }
            }
            finally
            {
                // Release the power lock, so phone can get back to sleep.
                // The lock is reference counted by default, so multiple
                // messages are ok.

                // If onMessage() needs to spawn a thread or do something else,
                // it should use its own lock.
                lock (Lock)
                {
                    //Sanity check for null as this is a public method
                    if (WakeLock != null)
                    {
                        WakeLock.Release();
                    }
                }
            }
        }

        protected void GCMRegistration(Context context, Intent intent)
        {
            logger.Info("Processing GCM registration message: {0}", intent.Extras.ToDictionary());

            string registrationId = intent.GetStringExtra("registration_id");
            string error = intent.GetStringExtra("error");
            string unregistered = intent.GetStringExtra("unregistered");

            // A registration id takes priority, then "unregistered", then "error". Only the id and
            // the error raise events.
            if (!string.IsNullOrEmpty(registrationId))
            {
                logger.Info("Registered to GCM: {0}", registrationId);

                EventHub.Instance.TriggerPushNotificationsRegistered(registrationId);
            }
            else if (!string.IsNullOrEmpty(unregistered))
            {
                logger.Info("Unregistered from GCM: {0}", unregistered);
            }
            else if (!string.IsNullOrEmpty(error))
            {
                logger.Info("Error happened while registering GCM: {0}", error);

                EventHub.Instance.TriggerPushNotificationsFailedToRegister(error);
            }
            else
            {
                logger.Info("Unknown GCM registration response: {0} | {1} | {2}", registrationId, unregistered, error);
            }
        }

        protected void GCMRegistrationRetry(Context context, Intent intent)
        {
            logger.Info("Processing GCM registration-retry message: {0}", intent.Extras.ToDictionary());
        }

        protected void GCMMessage(Context context, Intent intent)
        {
            logger.Info("Processing GCM message: {0}", intent.Extras.ToDictionary());

            EventHub.Instance.TriggerPushNotificationReceived(intent.Extras.ToDictionary());
        }

        protected void BootCompleted(Context context, Intent intent)
        {
            logger.Info("Processing boot-completed: {0}", intent.Extras.ToDictionary());
        }

        /// <summary>
        /// Every Acquire here is matched by one Release in OnHandleIntent. The lock is created
        /// lazily once and shared by all intents.
        /// </summary>
        public static void RunIntentInService(Context context, Intent intent)
        {
            logger.Info("RunIntentInService: Received intent: {0}", intent.Extras.ToDictionary());

            lock (Lock)
            {
                if (WakeLock == null)
                {
                    // This is called from BroadcastReceiver, there is no init.
                    var pm = PowerManager.FromContext(context);
                    WakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "GCMIntentService WakeLock");
                }
            }

            // Acquired before StartService, so the device cannot sleep between the broadcast and
            // the service running.
            WakeLock.Acquire();

            // Redirects the same intent, with its action and extras, to this service.
            intent.SetClass(context, typeof(GCMIntentService));
            context.StartService(intent);
        }

        /// <summary>
        /// Guards the lazy creation of the shared wake lock.
        /// </summary>
        private static object Lock = new object();
        private static PowerManager.WakeLock WakeLock;
    }
}
