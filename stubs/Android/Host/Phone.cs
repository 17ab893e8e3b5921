// The host that plays the phone for the Android stand-in: it boots the app's [Application],
// runs the UI thread, keeps the system services, and hands out the app's resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.OS;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        readonly Dictionary<string, object> _systemServices = new Dictionary<string, object>();
        readonly List<string> _notes = new List<string>();

        public static Phone Current { get; private set; }

        /// <summary>Where the app's Resources, Assets and AndroidManifest.xml lie (its build output).</summary>
        public string AppDir { get; }
        /// <summary>The device's storage: the app's files, databases and the system's providers.</summary>
        public string DataPath { get; }
        public string FilesPath => Path.Combine(DataPath, "files");
        public Assembly AppAssembly { get; }
        public Looper Looper { get; }
        public string PackageName { get; }
        public Android.Content.Res.Resources Resources { get; }
        public Android.Content.Res.AssetManager Assets { get; }
        public Android.Content.PM.PackageManager PackageManager { get; }
        public Android.App.Application Application { get; private set; }
        internal ResourceTable Table { get; }
        /// <summary>Exceptions that escaped the app's code on the UI thread (a real phone would crash).</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();
        /// <summary>Lines the phone shows besides the screen: sounds, vibrations, notifications, other apps.</summary>
        public event Action<string> Noted;

        Phone(Assembly app, string appDir, string dataPath)
        {
            AppAssembly = app;
            AppDir = appDir;
            DataPath = dataPath;
            Directory.CreateDirectory(FilesPath);
            var manifest = XDocument.Load(Path.Combine(appDir, "AndroidManifest.xml")).Root;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            PackageName = (string)manifest.Attribute("package");
            var info = new Android.Content.PM.PackageInfo {
                PackageName = PackageName,
                VersionName = (string)manifest.Attribute(android + "versionName"),
                VersionCode = int.Parse((string)manifest.Attribute(android + "versionCode") ?? "1") };
            PackageManager = new Android.Content.PM.PackageManager(info);
            Manifest = manifest;
            var resourceClass = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            Table = new ResourceTable(resourceClass, Path.Combine(appDir, "Resources"), PackageName);
            Resources = new Android.Content.Res.Resources(Table);
            Assets = new Android.Content.Res.AssetManager(Path.Combine(appDir, "Assets"));
            Looper = Looper.StartMainLooper();
            Looper.UncaughtException += e => { lock (Crashes) Crashes.Add(e); Note("CRASH " + e); };
        }

        internal XElement Manifest { get; }

        /// <summary>Boots the phone with the app: creates its [Application] on the UI thread and calls OnCreate.</summary>
        public static Phone Boot(Assembly app, string appDir, string dataPath)
        {
            if (Current != null) throw new InvalidOperationException("One phone per process");
            var phone = Current = new Phone(app, appDir, dataPath);
            phone.Run(() => {
                var type = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<Android.App.ApplicationAttribute>() != null) ?? typeof(Android.App.Application);
                phone.Application = (Android.App.Application)Activator.CreateInstance(type, true);
                Android.App.Application.Context = phone.Application;
                phone.Application.OnCreate();
            });
            return phone;
        }

        public void Note(string text)
        {
            lock (_notes) _notes.Add(text);
            Noted?.Invoke(text);
        }

        public List<string> Notes { get { lock (_notes) return _notes.ToList(); } }

        public void Post(Action action) => Looper.Enqueue(action, 0);

        /// <summary>Runs an action on the UI thread and waits for it (rethrowing what it threw).</summary>
        public void Run(Action action)
        {
            if (Looper.IsCurrentThread) { action(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.Enqueue(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } }, 0);
                done.Wait();
            }
            if (error != null) throw new TargetInvocationException(error);
        }

        public T Run<T>(Func<T> func) { T result = default(T); Run(() => { result = func(); }); return result; }

        /// <summary>Waits until the UI thread has had nothing to do for quietMillis (or the timeout passes).</summary>
        public void WaitIdle(int quietMillis = 150, int timeoutMillis = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (Looper.HasWorkWithin(20)) quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMillis) return;
                Thread.Sleep(10);
            }
        }

        internal object GetSystemService(string name, Context context)
        {
            lock (_systemServices)
            {
                if (!_systemServices.TryGetValue(name, out var service))
                    _systemServices[name] = service = CreateService(name, context);
                return service;
            }
        }
    }
}
