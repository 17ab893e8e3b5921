// Stand-in for Android.Database.ContentObserver: told of changes to content it watches.
using Android.OS;

namespace Android.Database
{
    public abstract class ContentObserver : Java.Lang.Object
    {
        readonly Handler _handler;

        /// <summary>With a handler, OnChange runs on its thread; without one, on the thread that notified.</summary>
        protected ContentObserver(Handler handler) { _handler = handler; }

        public virtual bool DeliverSelfNotifications() => false;
        public virtual void OnChange(bool selfChange) { }

        internal void DispatchChange(bool selfChange)
        {
            if (_handler == null) OnChange(selfChange);
            else _handler.Post(() => OnChange(selfChange));
        }
    }
}
