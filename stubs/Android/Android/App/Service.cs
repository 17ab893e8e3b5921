// Stand-in for Android.App services and notifications: the host creates, binds, starts and
// stops services; an IntentService handles its intents on its own worker thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using AndroidHost;

namespace Android.App
{
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Application Application => Phone.Current.Application;
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual void OnDestroy() { }
        public void StopSelf() => Phone.Current.StopSelf(this);
    }

    public abstract class IntentService : Service
    {
        readonly BlockingCollection<Intent> _intents = new BlockingCollection<Intent>();
        Thread _worker;

        protected IntentService() { }
        /// <summary>
        /// The name is ignored: the worker thread is named after the class instead. On Android this
        /// name is used for the worker thread.
        /// </summary>
        protected IntentService(string name) { }
        protected IntentService(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        protected abstract void OnHandleIntent(Intent intent);
        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            _intents.Add(intent);
            if (_worker == null)
            {
                _worker = new Thread(Work) { IsBackground = true, Name = GetType().Name };
                _worker.Start();
            }
            return StartCommandResult.NotSticky;
        }

        void Work()
        {
            // The worker waits up to one second for another intent before it stops the service.
            // Android's IntentService calls StopSelf with the start id after each intent.
            while (_intents.TryTake(out var intent, 1000))
            {
                try { OnHandleIntent(intent); }
                catch (Exception e) { Phone.Current.Note("CRASH in " + GetType().Name + ": " + e); }
            }
            _worker = null;
            Phone.Current.Post(StopSelf);
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal bool Ongoing;
        internal List<(string title, PendingIntent intent)> Actions = new List<(string, PendingIntent)>();

        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { _n.Title = title; return this; }
            public Builder SetContentText(string text) { _n.Text = text; return this; }
            /// <summary>
            /// The icon is dropped here. Android keeps it as the notification's small icon.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetOngoing(bool ongoing) { _n.Ongoing = ongoing; return this; }
            public Builder AddAction(int icon, string title, PendingIntent intent) { _n.Actions.Add((title, intent)); return this; }
            public Notification Build() => _n;
        }
    }

    /// <summary>Keeps the posted notifications; the host's screen lists them.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal readonly SortedDictionary<int, Notification> Posted = new SortedDictionary<int, Notification>();
        public void Notify(int id, Notification notification) { lock (Posted) Posted[id] = notification; }
        public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
    }
}
