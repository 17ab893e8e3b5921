// Part of the Android stand-in's host: maps resource names to ids through the app's Resource
// class (the R of the build) and reads the app's resource files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace AndroidHost
{
    internal sealed class ResourceTable
    {
        static readonly Dictionary<string, string> Kinds = new Dictionary<string, string> {
            { "Layout", "layout" }, { "Id", "id" }, { "String", "string" }, { "Drawable", "drawable" }, { "Color", "color" },
            { "Menu", "menu" }, { "Raw", "raw" }, { "Attribute", "attr" }, { "Dimension", "dimen" }, { "Array", "array" },
            { "Style", "style" }, { "Animation", "anim" }, { "Xml", "xml" }, { "Integer", "integer" } };

        readonly Dictionary<(string, string), int> _ids = new Dictionary<(string, string), int>();
        readonly Dictionary<int, (string kind, string name)> _names = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        readonly Dictionary<string, Android.Graphics.Color> _colors = new Dictionary<string, Android.Graphics.Color>();
        readonly string _resDir;

        public ResourceTable(Type resourceClass, string resDir, string packageName)
        {
            _resDir = resDir;
            PackageName = packageName;
            AddIds(resourceClass);
            AddIds(typeof(Android.Resource));
            // Only the unqualified values folder is read, so folders such as values-de or
            // values-night, which Android would choose by the device's configuration, never supply
            // strings or colors here.
            foreach (var file in Directory.Exists(Path.Combine(resDir, "values")) ? Directory.GetFiles(Path.Combine(resDir, "values"), "*.xml") : new string[0])
            {
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    if (element.Name.LocalName == "string") _strings[name] = Unescape(element.Value);
                    else if (element.Name.LocalName == "color") _colors[name] = Android.Graphics.Color.ParseColor(element.Value.Trim());
                }
            }
            // These platform strings are fixed English texts here, whereas Android gives the
            // translation for the device's locale.
            _strings["android:ok"] = "OK";
            _strings["android:cancel"] = "Cancel";
        }

        void AddIds(Type resourceClass)
        {
            bool platform = resourceClass == typeof(Android.Resource);
            foreach (var nested in resourceClass.GetNestedTypes())
            {
                if (!Kinds.TryGetValue(nested.Name, out var kind)) continue;
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var name = platform ? "android:" + field.Name.ToLowerInvariant() : field.Name;
                    var id = (int)field.GetValue(null);
                    _ids[(kind, name)] = id;
                    _names[id] = (kind, name);
                }
            }
        }

        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2);
            return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
        }

        public string PackageName { get; }
        public int IdOf(string kind, string name) => _ids.TryGetValue((kind, name), out var id) ? id : 0;
        public string NameOf(int id) => _names.TryGetValue(id, out var entry) ? entry.name : null;
        public string KindOf(int id) => _names.TryGetValue(id, out var entry) ? entry.kind : null;

        /// <summary>Resolves "@string/x", "@+id/x", "@android:id/list" and the like to an id.</summary>
        public int Resolve(string reference)
        {
            if (string.IsNullOrEmpty(reference) || reference[0] != '@') return 0;
            var body = reference.Substring(1).Replace("+", string.Empty);
            bool platform = body.StartsWith("android:");
            if (platform) body = body.Substring(8);
            var parts = body.Split('/');
            var id = IdOf(parts[0], (platform ? "android:" : string.Empty) + (platform ? parts[1].ToLowerInvariant() : parts[1]));
            if (id == 0) throw new InvalidOperationException("Resource not found in the app's Resource class: " + reference);
            return id;
        }

        /// <summary>A literal text, or the string a "@string/x" reference names.</summary>
        public string Text(string value) => value != null && value.StartsWith("@string/") ? GetString(Resolve(value)) : value;

        public string GetString(int id) => KindOf(id) == "string" && _strings.TryGetValue(NameOf(id), out var s) ? s : null;
        public Android.Graphics.Color? GetColor(int id) => KindOf(id) == "color" && _colors.TryGetValue(NameOf(id), out var c) ? c : (Android.Graphics.Color?)null;

        string FindFile(string kind, int id, string extension = null)
        {
            if (KindOf(id) != kind) return null;
            var name = NameOf(id);
            // The first folder whose name starts with the kind and holds the file wins, with no
            // choice by density, locale or other qualifier as Android makes.
            foreach (var dir in Directory.Exists(_resDir) ? Directory.GetDirectories(_resDir, kind + "*") : new string[0])
                foreach (var file in Directory.GetFiles(dir, name + ".*"))
                    if (Path.GetFileNameWithoutExtension(file) == name && (extension == null || file.EndsWith(extension)))
                        return file;
            return null;
        }

        public string DrawablePath(int id) => FindFile("drawable", id);
        public string LayoutPath(int id) => FindFile("layout", id, ".xml") ?? throw new InvalidOperationException("No layout file for resource #0x" + id.ToString("x"));
        public string MenuPath(int id) => FindFile("menu", id, ".xml") ?? throw new InvalidOperationException("No menu file for resource #0x" + id.ToString("x"));
    }
}

namespace Android
{
    /// <summary>The platform's resource ids (android.R) that the app uses.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 0x0102002c;
            public const int Content = 0x01020002;
            public const int Empty = 0x01020004;
            public const int List = 0x0102000a;
        }

        public static class String
        {
            public const int Cancel = 0x01040000;
            public const int Ok = 0x0104000a;
        }

        public static class Attribute
        {
            public const int StateChecked = 0x010100a0;
        }
    }
}
