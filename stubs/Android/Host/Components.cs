// Part of the host: starts the app's activities (back stack, launch flags, results), services
// (started and bound) and broadcast receivers (from their attributes, or registered at run time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        sealed class ActivityRecord
        {
            public Activity Activity;
            public Type Type;
            public ActivityRecord Caller;
            public int RequestCode = -1;
            public Fragment ResultFragment;
            public bool NoHistory;
            public readonly List<Action> PendingResults = new List<Action>();
        }

        readonly List<ActivityRecord> _stack = new List<ActivityRecord>();
        readonly Dictionary<Type, Service> _services = new Dictionary<Type, Service>();
        readonly Dictionary<IServiceConnection, Service> _bindings = new Dictionary<IServiceConnection, Service>();
        readonly HashSet<Service> _started = new HashSet<Service>();
        readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> _receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        int _startId;

        /// <summary>The activity on top of the back stack (null on the home screen).</summary>
        public Activity TopActivity => _stack.LastOrDefault()?.Activity;
        public IReadOnlyList<Activity> Activities => _stack.Select(r => r.Activity).ToList();

        ActivityRecord RecordOf(Activity activity) => _stack.FirstOrDefault(r => r.Activity == activity);

        /// <summary>Resolves the target at once (throwing as Android does when none), then launches it on the UI thread.</summary>
        internal void StartActivity(Context from, Intent intent, int requestCode, Fragment resultTarget)
        {
            var type = ResolveActivity(intent) ?? throw new ActivityNotFoundException("No Activity found to handle " + intent);
            var caller = from is Activity a ? RecordOf(a) : null;
            Post(() => Launch(type, new Intent(intent), caller, requestCode, resultTarget));
        }

        /// <summary>Starts the launcher activity the manifest names, as tapping the app's icon does.</summary>
        public void Launch()
        {
            XNamespaceAndroid(out var android);
            var launcher = Manifest.Descendants("activity").First(e => e.Descendants("category").Any(c => (string)c.Attribute(android + "name") == Intent.CategoryLauncher));
            var name = (string)launcher.Attribute(android + "name");
            var type = AppAssembly.GetTypes().First(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetFlags(ActivityFlags.NewTask);
            intent.SetClass(Application, type);
            Post(() => {
                // When the launcher activity is already on top nothing happens; otherwise a new
                // instance is pushed, even if one sits lower in the stack, whereas Android brings
                // the existing task to the front unchanged.
                var existing = _stack.FirstOrDefault(r => r.Type == type);
                if (existing != null && _stack.Last() == existing) return;
                Launch(type, intent, null, -1, null);
            });
        }

        Type ResolveActivity(Intent intent)
        {
            if (intent.ComponentType != null) return intent.ComponentType;
            var categories = intent.Categories.Concat(new[] { Intent.CategoryDefault }).Distinct().ToList();
            // The first matching type in assembly order wins; Android shows a chooser when several
            // activities match an implicit intent.
            var match = AppAssembly.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract)
                .FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, intent, categories)));
            return match ?? BuiltInApps.Resolve(intent);
        }

        static bool Matches(IntentFilterAttribute filter, Intent intent, IEnumerable<string> categories)
        {
            // An intent without an action fails this test here, while Android lets it pass any
            // filter that names at least one action.
            if (!filter.Actions.Contains(intent.Action)) return false;
            if (!categories.All(c => (filter.Categories ?? new string[0]).Contains(c))) return false;
            // Only the data scheme is compared; Android's filter test also takes host, port, path
            // and MIME type into account.
            if (filter.DataScheme != null && intent.Data?.Scheme != filter.DataScheme) return false;
            if (filter.DataScheme == null && intent.Data != null) return false;
            return true;
        }

        void Launch(Type type, Intent intent, ActivityRecord caller, int requestCode, Fragment resultTarget)
        {
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            bool singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop) || attr?.LaunchMode == Android.Content.PM.LaunchMode.SingleTop;
            if (intent.Flags.HasFlag(ActivityFlags.NewTask) && intent.Flags.HasFlag(ActivityFlags.ClearTask))
                foreach (var record in _stack.ToList()) Destroy(record);
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                var existing = _stack.LastOrDefault(r => r.Type == type);
                if (existing != null)
                {
                    foreach (var above in _stack.Skip(_stack.IndexOf(existing) + 1).Reverse().ToList()) Destroy(above);
                    if (singleTop) { NewIntent(existing, intent); return; }
                    Destroy(existing);
                }
            }
            else if (singleTop && _stack.LastOrDefault()?.Type == type)
            {
                NewIntent(_stack.Last(), intent);
                return;
            }

            var previous = _stack.LastOrDefault();
            if (previous != null && previous.Activity.State == ActivityState.Resumed) Pause(previous);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            var next = new ActivityRecord {
                Activity = activity, Type = type, Caller = requestCode >= 0 ? caller : null, RequestCode = requestCode,
                ResultFragment = resultTarget, NoHistory = attr?.NoHistory == true || intent.Flags.HasFlag(ActivityFlags.NoHistory) };
            _stack.Add(next);
            activity.State = ActivityState.Created;
            activity.PerformCreate(null);
            if (activity.IsFinishing) { Finish(next); return; }
            activity.State = ActivityState.Started;
            activity.PerformStart();
            if (activity.IsFinishing) { Finish(next); return; }
            Resume(next);
            if (previous != null && _stack.Contains(previous))
            {
                Stop(previous);
                if (previous.NoHistory) FinishActivity(previous.Activity);
            }
        }

        void NewIntent(ActivityRecord record, Intent intent)
        {
            bool resumed = record.Activity.State == ActivityState.Resumed;
            if (resumed) Pause(record);
            record.Activity.PerformNewIntent(intent);
            if (record.Activity.State < ActivityState.Started) { record.Activity.PerformRestart(); record.Activity.State = ActivityState.Started; record.Activity.PerformStart(); }
            Resume(record);
        }

        void Pause(ActivityRecord record)
        {
            record.Activity.PerformPause();
            record.Activity.State = ActivityState.Started;
        }

        void Stop(ActivityRecord record)
        {
            if (record.Activity.State == ActivityState.Resumed) Pause(record);
            if (record.Activity.State != ActivityState.Started) return;
            record.Activity.PerformStop();
            record.Activity.State = ActivityState.Created;
        }

        void Resume(ActivityRecord record)
        {
            if (record.Activity.State == ActivityState.Resumed) return;
            foreach (var result in record.PendingResults.ToList()) result();
            record.PendingResults.Clear();
            record.Activity.State = ActivityState.Resumed;
            Note("[screen] " + record.Type.Name);
            record.Activity.PerformResume();
            record.Activity.Window.DecorView.ViewTreeObserver.DispatchOnGlobalLayout();
        }

        void Destroy(ActivityRecord record)
        {
            Stop(record);
            _stack.Remove(record);
            if (record.Activity.IsDestroyed) return;
            record.Activity.IsFinishing = true;
            record.Activity.State = ActivityState.Destroyed;
            record.Activity.IsDestroyed = true;
            record.Activity.PerformDestroy();
        }

        /// <summary>Finishing is carried out on the UI thread after the current message, as on Android.</summary>
        internal void FinishActivity(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => { var record = RecordOf(activity); if (record != null) Finish(record); });
        }

        void Finish(ActivityRecord record)
        {
            bool wasTop = _stack.LastOrDefault() == record;
            if (record.Activity.State == ActivityState.Resumed) Pause(record);
            _stack.Remove(record);
            if (record.Caller != null && record.RequestCode >= 0)
            {
                var code = record.Activity.ResultCode;
                var data = record.Activity.ResultData;
                var target = record.ResultFragment;
                var caller = record.Caller;
                caller.PendingResults.Add(() => {
                    if (target != null) target.OnActivityResult(record.RequestCode, code, data);
                    else caller.Activity.PerformActivityResult(record.RequestCode, code, data);
                });
            }
            // An activity that is finishing already is not shown again on the way back.
            while (wasTop && _stack.Count > 0 && _stack.Last().Activity.IsFinishing) Destroy(_stack.Last());
            var next = _stack.LastOrDefault();
            if (wasTop && next != null)
            {
                if (next.Activity.State < ActivityState.Started) { next.Activity.PerformRestart(); next.Activity.State = ActivityState.Started; next.Activity.PerformStart(); }
                Resume(next);
            }
            Destroy(record);
        }

        /// <summary>The back key, as the system delivers it to the top activity.</summary>
        public void Back() => Run(() => TopActivity?.PerformBack());

        // Services

        Service ServiceOf(Type type)
        {
            if (!_services.TryGetValue(type, out var service))
            {
                _services[type] = service = (Service)Activator.CreateInstance(type, true);
                service.OnCreate();
            }
            return service;
        }

        internal ComponentName StartService(Intent intent)
        {
            if (intent.ComponentType == null)
            {
                if (intent.Package == BuiltInApps.PushPackage) { Post(() => BuiltInApps.Push(this, intent)); return new ComponentName(intent.Package, "PushService"); }
                throw new InvalidOperationException("Service Intent must be explicit: " + intent);
            }
            Post(() => {
                var service = ServiceOf(intent.ComponentType);
                _started.Add(service);
                service.OnStartCommand(intent, StartCommandFlags.None, ++_startId);
            });
            return new ComponentName(PackageName, intent.ComponentType.FullName);
        }

        internal bool StopService(Intent intent)
        {
            Post(() => { if (intent.ComponentType != null && _services.TryGetValue(intent.ComponentType, out var s)) StopSelf(s); });
            // Always true here, even when no such service runs; Android returns true only when a
            // running service was stopped.
            return true;
        }

        internal void StopSelf(Service service)
        {
            _started.Remove(service);
            if (_bindings.ContainsValue(service) || !_services.Remove(service.GetType())) return;
            service.OnDestroy();
        }

        internal bool BindService(Intent intent, IServiceConnection connection)
        {
            Post(() => {
                var service = ServiceOf(intent.ComponentType);
                // OnBind runs on every bind here; Android calls onBind once per distinct intent
                // and hands the same binder to later clients.
                var binder = service.OnBind(intent);
                _bindings[connection] = service;
                connection.OnServiceConnected(new ComponentName(PackageName, intent.ComponentType.FullName), binder);
            });
            // Always true here; Android returns false when the service cannot be found.
            return true;
        }

        internal void UnbindService(IServiceConnection connection)
        {
            Post(() => {
                if (!_bindings.TryGetValue(connection, out var service)) return;
                _bindings.Remove(connection);
                if (!_bindings.ContainsValue(service) && !_started.Contains(service) && _services.Remove(service.GetType()))
                {
                    // OnUnbind gets a null intent here and runs only when the service is also
                    // destroyed; Android passes the binding intent and calls onUnbind once all
                    // clients have unbound, even when the service stays started.
                    service.OnUnbind(null);
                    service.OnDestroy();
                }
            });
        }

        // Broadcasts

        internal void SendBroadcast(Intent intent)
        {
            var copy = new Intent(intent);
            Post(() => {
                var categories = copy.Categories.ToList();
                var receivers = AppAssembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<BroadcastReceiverAttribute>() != null)
                    .Where(t => copy.ComponentType == t || (copy.ComponentType == null && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, copy, categories))));
                foreach (var type in receivers.ToList())
                    ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application, copy);
                foreach (var (context, receiver, filter) in _receivers.ToList())
                    if (filter.Matches(copy)) receiver.OnReceive(context, copy);
            });
        }

        internal void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter) => _receivers.Add((context, receiver, filter));
        /// <summary>
        /// Unregistering a receiver that was never registered does nothing here; Android throws
        /// IllegalArgumentException.
        /// </summary>
        internal void UnregisterReceiver(BroadcastReceiver receiver) => _receivers.RemoveAll(r => r.receiver == receiver);

        static void XNamespaceAndroid(out System.Xml.Linq.XNamespace android) => android = "http://schemas.android.com/apk/res/android";
    }
}
