using System;

using Android.OS;
using Android.App;
using Android.Content;
using NLog.Core;
using GenesisShared;
using Android.Graphics.Drawables;

namespace Savvy.Android
{
    /// <summary>
    /// Basically a binder between the service and the calling component.  
    /// This is how components of the application can talk to this long running service.
    /// </summary>
    public class CallServiceBinder : Binder
    {
        /// <summary>
        /// Constructor sets the instance on the service.
        /// </summary>
        /// <param name="service">Service.</param>
        public CallServiceBinder(CallService service)
        {
            this.Service = service;
        }

        public CallService Service { get; private set; }

        public bool IsBound { get; set; }
    }

    /// <summary>
    /// Only intents carrying the CallService category and one of these five actions reach this
    /// receiver.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new[] { "com.bridelin.savvy.action.Answer", "com.bridelin.savvy.action.Decline", "com.bridelin.savvy.action.Hangup", "com.bridelin.savvy.action.Mute", "com.bridelin.savvy.action.Speaker" }, Categories = new[] { "com.bridelin.savvy.category.CallService" })]
    public class CallServiceReceiver : BroadcastReceiver
    {
        private static readonly Logger _logger = LogManager.GetLogger(typeof(CallServiceReceiver).Name);

        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            _logger.Info("Received intent: {0}", action);

            // Only a receiver whose context is the CallService itself acts on the intent; with any
            // other context every action is logged and ignored.
            var callService = context as CallService;
            if (callService != null)
            {
                // The literal action strings are compared, so each must match the IntentFilter
                // entry exactly, and an unknown action falls through doing nothing.
                if ("com.bridelin.savvy.action.Answer".Equals(action))
                {
                    callService.AnswerCall();
                }
                else if ("com.bridelin.savvy.action.Decline".Equals(action))
                {
                    callService.DeclineCall();
                }
                else if ("com.bridelin.savvy.action.Hangup".Equals(action))
                {
                    callService.EndCall();
                }
                else if ("com.bridelin.savvy.action.Mute".Equals(action))
                {
                    callService.ToggleMute();
                }
                else if ("com.bridelin.savvy.action.Speaker".Equals(action))
                {
                    callService.ToggleSpeaker();
                }
            }
        }
    }
}
