// Stand-in for Android.OS: the UI thread's message queue (Looper, Handler), Bundle, Build,
// PowerManager and Binder, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    /// <summary>A thread's message queue. The host runs the main one on the UI thread.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        sealed class Message { public Action Action; public DateTime Due; public long Seq; public object Token; }

        readonly object _lock = new object();
        readonly List<Message> _queue = new List<Message>();
        long _seq;
        bool _busy;
        [ThreadStatic] static Looper _current;

        public static Looper MainLooper { get; private set; }
        public static Looper MyLooper() => _current;
        public System.Threading.Thread Thread { get; private set; }
        /// <summary>Called with each exception that escapes a message, as a crash would be reported.</summary>
        public static event Action<System.Exception> UncaughtException;

        /// <summary>Starts the main looper on a new thread with a SynchronizationContext, so await resumes on it.</summary>
        public static Looper StartMainLooper()
        {
            var looper = new Looper();
            var ready = new ManualResetEventSlim();
            looper.Thread = new System.Threading.Thread(() => { _current = looper; ready.Set(); looper.Loop(); }) { IsBackground = true, Name = "main" };
            looper.Thread.Start();
            ready.Wait();
            MainLooper = looper;
            return looper;
        }

        public bool IsCurrentThread => System.Threading.Thread.CurrentThread == Thread;

        internal void Enqueue(Action action, long delayMillis, object token = null)
        {
            lock (_lock)
            {
                var msg = new Message { Action = action, Due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMillis)), Seq = _seq++, Token = token ?? action };
                int i = _queue.FindIndex(m => m.Due > msg.Due);
                _queue.Insert(i < 0 ? _queue.Count : i, msg);
                Monitor.PulseAll(_lock);
            }
        }

        internal void Remove(object token)
        {
            lock (_lock) _queue.RemoveAll(m => Equals(m.Token, token));
        }

        /// <summary>True while a message runs or one is due within the given time.</summary>
        public bool HasWorkWithin(int millis)
        {
            lock (_lock)
                return _busy || (_queue.Count > 0 && _queue[0].Due <= DateTime.UtcNow.AddMilliseconds(millis));
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Message next;
                lock (_lock)
                {
                    while (_queue.Count == 0 || _queue[0].Due > DateTime.UtcNow)
                    {
                        var wait = _queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(1, (_queue[0].Due - DateTime.UtcNow).TotalMilliseconds);
                        Monitor.Wait(_lock, wait);
                    }
                    next = _queue[0];
                    _queue.RemoveAt(0);
                    _busy = true;
                }
                // A throwing message goes to UncaughtException and the loop runs on, where Android
                // would end the process.
                try { next.Action(); }
                catch (System.Exception e) { UncaughtException?.Invoke(e); }
                finally { lock (_lock) _busy = false; }
            }
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper _looper;
            public LooperContext(Looper looper) { _looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => _looper.Enqueue(() => d(state), 0);
            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread) d(state);
                else { var done = new ManualResetEventSlim(); _looper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0); done.Wait(); }
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper _looper;
        /// <summary>
        /// On a thread with no looper this falls back to the main looper, while Android's
        /// parameterless Handler throws there.
        /// </summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) { _looper = looper; }
        public Looper Looper => _looper;
        public bool Post(Action action) { _looper.Enqueue(action, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { _looper.Enqueue(action, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => _looper.Remove(action);
    }

    /// <summary>A map of named values, as intents and saved state carry them.</summary>
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { foreach (var kv in other._map) _map[kv.Key] = kv.Value; }

        public int Size() => _map.Count;
        public bool IsEmpty => _map.Count == 0;
        public bool ContainsKey(string key) => _map.ContainsKey(key);
        public ICollection<string> KeySet() => _map.Keys.ToList();
        public void Remove(string key) => _map.Remove(key);
        public void Put(string key, object value) => _map[key] = value;
        public object GetValue(string key) => _map.TryGetValue(key, out var v) ? v : null;

        /// <summary>
        /// Arrays and other unlisted types come back as a Java string, arrays joined with commas,
        /// where Android's get returns the stored object itself.
        /// </summary>
        public Java.Lang.Object Get(string key)
        {
            var value = GetValue(key);
            switch (value)
            {
                case null: return null;
                case Java.Lang.Object o: return o;
                case string s: return s;
                case int i: return i;
                case long l: return new Java.Lang.Long(l);
                case bool b: return b;
                case double d: return d;
                default: return new Java.Lang.String(value is Array a ? string.Join(",", a.Cast<object>()) : value.ToString());
            }
        }

        public void PutString(string key, string value) => _map[key] = value;
        public void PutInt(string key, int value) => _map[key] = value;
        /// <summary>
        /// Any stored value comes back through ToString, where Android's getString gives null for a
        /// value that is not a string.
        /// </summary>
        public string GetString(string key) => GetValue(key)?.ToString();
        public int GetInt(string key, int defaultValue = 0) => GetValue(key) is int i ? i : defaultValue;
        /// <summary>
        /// A stored int is widened here; Android's getLong gives the default for an int value.
        /// </summary>
        public long GetLong(string key, long defaultValue = 0) => GetValue(key) is long l ? l : GetValue(key) is int i ? i : defaultValue;
        public override string ToString() => "Bundle[" + string.Join(", ", _map.Select(kv => kv.Key + "=" + kv.Value)) + "]";
    }

    public interface IParcelable : Android.Runtime.IJavaObject { }

    public enum BuildVersionCodes { IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr1 = 17, Kitkat = 19, Lollipop = 21 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always KitKat, where Android reports the device's own level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder { }

    [Flags]
    public enum WakeLockFlags { Partial = 1, Full = 26 }

    /// <summary>Keeps wake locks as counters only; nothing here sleeps.</summary>
    public class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Android.Content.Context context) => (PowerManager)context.GetSystemService(Android.Content.Context.PowerService);
        /// <summary>
        /// The flags argument is ignored.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags flags, string tag) => new WakeLock(tag);

        public class WakeLock : Java.Lang.Object
        {
            int _count;
            public WakeLock(string tag) { Tag = tag; }
            public string Tag { get; }
            public void Acquire() => Interlocked.Increment(ref _count);
            public void Release()
            {
                if (Interlocked.Decrement(ref _count) < 0)
                    throw new InvalidOperationException("WakeLock under-locked " + Tag);
            }
        }
    }

    public class Vibrator : Java.Lang.Object
    {
        /// <summary>
        /// Only passes a note with the duration to Phone.Current; nothing vibrates.
        /// </summary>
        public void Vibrate(long milliseconds) => AndroidHost.Phone.Current.Note("[vibrate] " + milliseconds + " ms");
    }
}
