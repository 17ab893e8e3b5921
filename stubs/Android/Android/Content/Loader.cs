// Stand-in for Android.Content.Loader and CursorLoader: a query run off the UI thread, delivered on it, and run again when the data changes.
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Android.Database;
using Android.OS;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class Loader : Java.Lang.Object
    {
        bool _contentChanged;

        public Loader(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; internal set; }
        public bool IsStarted { get; private set; }
        public bool IsReset { get; private set; } = true;
        /// <summary>The LoaderManager's ear for results; cleared when the manager abandons the loader.</summary>
        internal Action<Loader, Java.Lang.Object> Listener { get; set; }

        public void StartLoading() { IsStarted = true; IsReset = false; OnStartLoading(); }
        public void StopLoading() { IsStarted = false; OnStopLoading(); }
        public void ForceLoad() => OnForceLoad();
        public void Reset() { OnReset(); IsReset = true; IsStarted = false; _contentChanged = false; }
        public virtual void DeliverResult(Java.Lang.Object data) => Listener?.Invoke(this, data);

        /// <summary>Loads again now if started, else at the next start.</summary>
        public void OnContentChanged()
        {
            if (IsStarted) ForceLoad();
            else _contentChanged = true;
        }

        protected bool TakeContentChanged() { bool changed = _contentChanged; _contentChanged = false; return changed; }
        protected virtual void OnStartLoading() { }
        protected virtual void OnStopLoading() { }
        protected virtual void OnForceLoad() { }
        protected virtual void OnReset() { }
    }

    public class CursorLoader : Loader
    {
        readonly Uri _uri;
        readonly string[] _projection, _selectionArgs;
        readonly string _selection, _sortOrder;
        readonly ContentObserver _observer;
        readonly Handler _main = new Handler(Looper.MainLooper);
        ICursor _cursor;
        int _generation; // only the newest load may deliver
        bool _observing;

        public CursorLoader(Context context, Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) : base(context)
        {
            _uri = uri; _projection = projection; _selection = selection; _selectionArgs = selectionArgs; _sortOrder = sortOrder;
            _observer = new ForceLoadContentObserver(this);
        }

        protected override void OnStartLoading()
        {
            if (!_observing)
            {
                // Android's CursorLoader registers its observer on each cursor it loads; this stub
                // instead watches the URI and its descendants through the ContentResolver from the
                // first start until reset, so a change notification there reloads even before any
                // cursor exists.
                Context.ContentResolver.RegisterContentObserver(_uri, true, _observer);
                _observing = true;
            }
            if (_cursor != null) DeliverResult((Java.Lang.Object)_cursor);
            if (TakeContentChanged() || _cursor == null) ForceLoad();
        }

        protected override void OnForceLoad()
        {
            int generation = ++_generation;
            var resolver = Context.ContentResolver;
            Task.Run(() => {
                ICursor cursor = null;
                ExceptionDispatchInfo error = null;
                try { cursor = resolver.Query(_uri, _projection, _selection, _selectionArgs, _sortOrder); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                _main.Post(() => {
                    if (generation != _generation) { cursor?.Close(); return; }
                    error?.Throw(); // a failing load crashes the app, as on Android
                    DeliverResult((Java.Lang.Object)cursor);
                });
            });
        }

        /// <summary>Keeps the new cursor, hands it on if started, and closes the one it replaces.</summary>
        public override void DeliverResult(Java.Lang.Object data)
        {
            var cursor = (ICursor)data;
            if (IsReset) { cursor?.Close(); return; }
            var old = _cursor;
            _cursor = cursor;
            if (IsStarted) base.DeliverResult(data);
            if (old != null && old != cursor && !old.IsClosed) old.Close();
        }

        protected override void OnStopLoading() => _generation++;

        protected override void OnReset()
        {
            OnStopLoading();
            if (_observing)
            {
                Context.ContentResolver.UnregisterContentObserver(_observer);
                _observing = false;
            }
            if (_cursor != null && !_cursor.IsClosed) _cursor.Close();
            _cursor = null;
        }

        sealed class ForceLoadContentObserver : ContentObserver
        {
            readonly Loader _loader;
            public ForceLoadContentObserver(Loader loader) : base(new Handler(Looper.MainLooper)) { _loader = loader; }
            public override bool DeliverSelfNotifications() => true;
            public override void OnChange(bool selfChange) => _loader.OnContentChanged();
        }
    }
}
