// Stand-in for Android.App.LoaderManager: an activity's or fragment's loaders by id, with their callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract class LoaderManager : Java.Lang.Object
    {
        public interface ILoaderCallbacks : Android.Runtime.IJavaObject
        {
            Loader OnCreateLoader(int id, Bundle args);
            void OnLoadFinished(Loader loader, Java.Lang.Object data);
            void OnLoaderReset(Loader loader);
        }

        public abstract Loader InitLoader(int id, Bundle args, ILoaderCallbacks callbacks);
        public abstract Loader RestartLoader(int id, Bundle args, ILoaderCallbacks callbacks);
        public abstract Loader GetLoader(int id);
        public abstract void DestroyLoader(int id);
    }

    /// <summary>
    /// The LoaderManager an Activity or Fragment owns (used on the UI thread). The owner calls
    /// Destroy() when it is destroyed: loaders that delivered data get OnLoaderReset, then nothing
    /// more is delivered.
    /// </summary>
    internal sealed class LoaderManagerImpl : LoaderManager
    {
        sealed class Info
        {
            public Loader Loader;
            public ILoaderCallbacks Callbacks;
            public bool HaveData;
            public Java.Lang.Object Data;
            /// <summary>Loaders this one replaced by RestartLoader: kept (their data still shown) until it delivers.</summary>
            public List<Loader> Replaced = new List<Loader>();
        }

        readonly Dictionary<int, Info> _loaders = new Dictionary<int, Info>();
        readonly Handler _main = new Handler(Looper.MainLooper);
        bool _destroyed;

        /// <summary>Starts the loader for the id, or reuses it: data it already has is delivered again.</summary>
        public override Loader InitLoader(int id, Bundle args, ILoaderCallbacks callbacks)
        {
            if (!_loaders.TryGetValue(id, out var info)) return Create(id, args, callbacks).Loader;
            info.Callbacks = callbacks;
            if (info.HaveData)
                _main.Post(() => {
                    if (!_destroyed && _loaders.TryGetValue(id, out var current) && current == info)
                        info.Callbacks.OnLoadFinished(info.Loader, info.Data);
                });
            return info.Loader;
        }

        /// <summary>Replaces the loader for the id with a new one from OnCreateLoader.</summary>
        public override Loader RestartLoader(int id, Bundle args, ILoaderCallbacks callbacks)
        {
            var replaced = new List<Loader>();
            if (_loaders.TryGetValue(id, out var old))
            {
                old.Loader.Listener = null;
                replaced.AddRange(old.Replaced);
                if (old.HaveData) replaced.Add(old.Loader);
                else old.Loader.Reset();
            }
            var info = Create(id, args, callbacks);
            info.Replaced.AddRange(replaced);
            return info.Loader;
        }

        public override Loader GetLoader(int id) => _loaders.TryGetValue(id, out var info) ? info.Loader : null;

        public override void DestroyLoader(int id)
        {
            if (!_loaders.TryGetValue(id, out var info)) return;
            _loaders.Remove(id);
            Destroy(info);
        }

        internal void Destroy()
        {
            _destroyed = true;
            foreach (var info in _loaders.Values.ToList()) Destroy(info);
            _loaders.Clear();
        }

        static void Destroy(Info info)
        {
            info.Loader.Listener = null;
            if (info.HaveData) info.Callbacks.OnLoaderReset(info.Loader);
            info.Loader.Reset();
            foreach (var loader in info.Replaced) loader.Reset();
        }

        Info Create(int id, Bundle args, ILoaderCallbacks callbacks)
        {
            var loader = callbacks.OnCreateLoader(id, args) ?? throw new ArgumentException("Object returned from OnCreateLoader must not be null");
            loader.Id = id;
            var info = new Info { Loader = loader, Callbacks = callbacks };
            _loaders[id] = info;
            loader.Listener = (l, data) => Delivered(info, data);
            if (!_destroyed) loader.StartLoading();
            return info;
        }

        void Delivered(Info info, Java.Lang.Object data)
        {
            if (_destroyed || !_loaders.TryGetValue(info.Loader.Id, out var current) || current != info) return;
            if (info.HaveData && ReferenceEquals(info.Data, data)) return;
            info.Data = data;
            info.HaveData = true;
            info.Callbacks.OnLoadFinished(info.Loader, data);
            foreach (var loader in info.Replaced) loader.Reset();
            info.Replaced.Clear();
        }
    }
}
