// Stand-in for Android.Content.ContentResolver: routes calls to the host's provider by authority and tells content observers of changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Database;
using AndroidHost;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        sealed class Registration { public Uri Uri; public bool Descendants; public ContentObserver Observer; }

        readonly Dictionary<string, HostProvider> _providers = new Dictionary<string, HostProvider>();
        readonly List<Registration> _observers = new List<Registration>();

        internal ContentResolver() { }

        internal void AddProvider(string authority, HostProvider provider)
        {
            provider.Resolver = this;
            _providers[authority] = provider;
        }

        HostProvider ProviderFor(Uri uri) =>
            uri != null && uri.Scheme == "content" && uri.Authority != null && _providers.TryGetValue(uri.Authority, out var p) ? p : null;

        HostProvider Require(Uri uri) => ProviderFor(uri) ?? throw new ArgumentException("Unknown URL " + uri);

        /// <summary>Null when no provider has the URI's authority, as on Android.</summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var cursor = ProviderFor(uri)?.Query(uri, projection, selection, selectionArgs, sortOrder);
            return cursor == null ? null : new CursorWrapper(cursor);
        }

        public Uri Insert(Uri url, ContentValues values) => Require(url).Insert(url, values);
        public int Update(Uri uri, ContentValues values, string where, string[] selectionArgs) => Require(uri).Update(uri, values, where, selectionArgs);
        public int Delete(Uri url, string where, string[] selectionArgs) => Require(url).Delete(url, where, selectionArgs);

        public Stream OpenInputStream(Uri uri)
        {
            // Only the file and content schemes are handled. Android also opens android.resource
            // URIs, which here fall through to the provider lookup and throw
            // FileNotFoundException.
            if (uri.Scheme == "file") return File.OpenRead(uri.Path);
            var provider = ProviderFor(uri) ?? throw new FileNotFoundException("No content provider: " + uri);
            return provider.OpenInputStream(uri);
        }

        public void RegisterContentObserver(Uri uri, bool notifyForDescendents, ContentObserver observer)
        {
            lock (_observers) _observers.Add(new Registration { Uri = uri, Descendants = notifyForDescendents, Observer = observer });
        }

        public void UnregisterContentObserver(ContentObserver observer)
        {
            lock (_observers) _observers.RemoveAll(r => r.Observer == observer);
        }

        /// <summary>
        /// Tells the observers of the URI, those of its ancestors that watch descendants, and all
        /// observers of its descendants; the observer that made the change only if it asks for that.
        /// </summary>
        public void NotifyChange(Uri uri, ContentObserver observer)
        {
            var changed = Segments(uri);
            List<Registration> targets;
            lock (_observers)
                targets = _observers.Where(r => {
                    var watched = Segments(r.Uri);
                    if (watched.Count > changed.Count) return IsPrefix(changed, watched);
                    return IsPrefix(watched, changed) && (watched.Count == changed.Count || r.Descendants);
                }).ToList();
            foreach (var r in targets.GroupBy(r => r.Observer).Select(g => g.First()))
            {
                bool self = r.Observer == observer;
                if (self && !observer.DeliverSelfNotifications()) continue;
                // Only the self flag reaches the observer, not the changed URI, so an observer
                // cannot tell which of its URIs changed.
                r.Observer.DispatchChange(self);
            }
        }

        static List<string> Segments(Uri uri) => new[] { uri.Authority ?? string.Empty }.Concat(uri.PathSegments).ToList();
        static bool IsPrefix(List<string> prefix, List<string> of) => prefix.Count <= of.Count && prefix.SequenceEqual(of.Take(prefix.Count));
    }
}
