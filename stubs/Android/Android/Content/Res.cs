// Stand-in for Android.Content.Res and Android.Content.PM: the app's resources and package
// information, read from the app's own resource files and manifest by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidHost;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly ResourceTable _table;
        internal Resources(ResourceTable table) { _table = table; }
        internal ResourceTable Table => _table;

        /// <summary>The platform's own resources: names from the app are not found here.</summary>
        public static Resources System { get; } = new Resources(null);

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // Only the app's own package is searched: a name in the android package, which real
            // Android resolves, gives 0 here, and Resources.System gives 0 for every name.
            if (_table == null || defPackage != _table.PackageName) return 0;
            return _table.IdOf(defType, name);
        }

        /// <summary>
        /// An unknown ID gives null here, whereas Android's getResourceEntryName throws
        /// NotFoundException.
        /// </summary>
        public string GetResourceEntryName(int id) => _table?.NameOf(id);

        public string GetString(int id)
        {
            var text = _table?.GetString(id);
            if (text == null) throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return text;
        }

        public string GetString(int id, params object[] args) => string.Format(GetString(id), args);

        public Android.Graphics.Color GetColor(int id)
        {
            var value = _table?.GetColor(id);
            if (value == null) throw new NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return value.Value;
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var path = _table?.DrawablePath(id);
            if (path == null) throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
            // Android also builds vector, XML and nine-patch drawables; this stub only decodes PNG
            // files into a BitmapDrawable.
            using (var stream = File.OpenRead(path))
                return new Android.Graphics.Drawables.BitmapDrawable(Android.Graphics.BitmapFactory.DecodeStream(stream)) { ResourceName = _table.NameOf(id) };
        }


        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        readonly string _root;
        internal AssetManager(string root) { _root = root; }
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(_root, fileName));
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum PackageInfoFlags { None = 0, Activities = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>Answers from the app's manifest.</summary>
    public class PackageManager : Java.Lang.Object
    {
        readonly PackageInfo _info;
        internal PackageManager(PackageInfo info) { _info = info; }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != _info.PackageName) throw new NameNotFoundException(packageName);
            return _info;
        }
        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string message) : base(message) { }
        }
    }
}
