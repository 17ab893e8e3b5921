// Stand-in for Android.Content: contexts, intents, receivers and service connections. Every
// context hands its work to the host (AndroidHost.Phone), which plays the system.
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidHost;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string VibratorService = "vibrator";
        public const string PowerService = "power";
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Res.Resources Resources => Phone.Current.Resources;
        public virtual Res.AssetManager Assets => Phone.Current.Assets;
        public virtual ContentResolver ContentResolver => Phone.Current.ContentResolver;
        public virtual PM.PackageManager PackageManager => Phone.Current.PackageManager;
        public virtual string PackageName => Phone.Current.PackageName;
        public virtual Context ApplicationContext => Phone.Current.Application;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Phone.Current.FilesPath);

        public virtual object GetSystemService(string name) => Phone.Current.GetSystemService(name, this);
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params object[] args) => Resources.GetString(resId, args);

        public virtual void StartActivity(Intent intent) => Phone.Current.StartActivity(this, intent, -1, null);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual ComponentName StartService(Intent service) => Phone.Current.StartService(service);
        public virtual bool StopService(Intent service) => Phone.Current.StopService(service);
        /// <summary>
        /// The flags are not passed on, so Bind.None behaves like AutoCreate here. On Android,
        /// without AutoCreate a bind does not create a service that is not already running.
        /// </summary>
        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Phone.Current.BindService(service, conn);
        public virtual void UnbindService(IServiceConnection conn) => Phone.Current.UnbindService(conn);
        public virtual void SendBroadcast(Intent intent) => Phone.Current.SendBroadcast(intent);
        /// <summary>
        /// This always returns null. Android returns the current sticky broadcast that matches the
        /// filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Phone.Current.RegisterReceiver(this, receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Phone.Current.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context { }

    [Flags]
    public enum Bind { None = 0, AutoCreate = 1 }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x04000000,
        ClearTask = 0x00008000
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
        public string PackageName { get; }
        public string ClassName { get; }
        /// <summary>
        /// This gives "package/class", which is what Android's FlattenToString gives. Android's
        /// ToString wraps the name as ComponentInfo{package/class}.
        /// </summary>
        public override string ToString() => PackageName + "/" + ClassName;
    }

    public interface IServiceConnection : Android.Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, Android.OS.IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly List<string> _categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; Type = other.Type; ComponentType = other.ComponentType;
            Flags = other.Flags; Package = other.Package; _categories.AddRange(other._categories);
            if (other.Extras != null) Extras = new Android.OS.Bundle(other.Extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        /// <summary>The explicit target class, when the intent names one.</summary>
        public Type ComponentType { get; private set; }
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories => _categories;
        public Android.OS.Bundle Extras { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetClass(Context context, Type type) { ComponentType = type; return this; }
        public Intent AddCategory(string category) { _categories.Add(category); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        Intent Put(string name, object value)
        {
            if (Extras == null) Extras = new Android.OS.Bundle();
            Extras.Put(name, value);
            return this;
        }
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, Android.OS.IParcelable value) => Put(name, value);
        public Intent PutExtra(string name, Android.OS.Bundle value) => Put(name, value);

        public bool HasExtra(string name) => Extras != null && Extras.ContainsKey(name);
        object Extra(string name) => Extras?.GetValue(name);
        /// <summary>
        /// Any extra is turned into text here, so an int extra of 5 gives "5". Android returns null
        /// for an extra that is not a string.
        /// </summary>
        public string GetStringExtra(string name) => Extra(name)?.ToString();
        public string[] GetStringArrayExtra(string name) => Extra(name) as string[];
        /// <summary>
        /// A long extra is truncated to int here, and GetLongExtra just below widens an int extra.
        /// Android returns the default value when the stored type differs.
        /// </summary>
        public int GetIntExtra(string name, int defaultValue) => Extra(name) is int i ? i : Extra(name) is long l ? (int)l : defaultValue;
        public long GetLongExtra(string name, long defaultValue) => Extra(name) is long l ? l : Extra(name) is int i ? i : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extra(name) is bool b ? b : defaultValue;

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (ComponentType != null) parts.Add("cmp=" + ComponentType.Name);
            if (Extras != null) parts.Add("extras=" + Extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>A receiver's filter when registered at run time (the manifest's come from attributes).</summary>
    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }
        public List<string> Actions { get; } = new List<string>();
        public List<string> Categories { get; } = new List<string>();
        public void AddAction(string action) => Actions.Add(action);
        public void AddCategory(string category) => Categories.Add(category);

        /// <summary>
        /// Only actions and categories are compared here. Android also matches the intent's data
        /// and type against the filter.
        /// </summary>
        public bool Matches(Intent intent) =>
            Actions.Contains(intent.Action) && intent.Categories.All(c => Categories.Contains(c));
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
        public Android.App.Result ResultCode { get; set; }
        /// <summary>
        /// The data and extras are dropped here. Android keeps them as the broadcast's result.
        /// </summary>
        public void SetResult(Android.App.Result code, string data, Android.OS.Bundle extras) { ResultCode = code; }
    }

    public class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void Put(string key, string value) => _values[key] = value;
        public void Put(string key, int value) => _values[key] = value;
        public void Put(string key, long value) => _values[key] = value;
        /// <summary>
        /// A bool is stored as 1 or 0, so Get returns an int. Android's ContentValues keeps a
        /// Boolean.
        /// </summary>
        public void Put(string key, bool value) => _values[key] = value ? 1 : 0;
        public void Put(string key, byte[] value) => _values[key] = value;
        public ICollection<string> KeySet() => _values.Keys;
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public int Size() => _values.Count;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
    }
}
