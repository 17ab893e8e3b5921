// Stand-in for Android.Views inflation and menus: LayoutInflater builds views from the app's
// layout XML; MenuInflater builds menus from its menu XML; ActionMode holds a contextual menu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using AndroidHost;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] Packages = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        readonly Context _context;
        LayoutInflater(Context context) { _context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var table = Phone.Current.Table;
            var element = XDocument.Load(table.LayoutPath(resource)).Root;
            var view = Create(element, table);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Create(XElement element, ResourceTable table)
        {
            // An id or layout_ attributes on the include are not applied here, unlike Android,
            // where they override those of the included root.
            if (element.Name.LocalName == "include")
                return Create(XDocument.Load(table.LayoutPath(table.Resolve((string)element.Attribute("layout")))).Root, table);
            // An unknown tag throws InvalidOperationException here, where Android throws
            // InflateException.
            var type = FindType(element.Name.LocalName) ?? throw new InvalidOperationException("Binary XML: Error inflating class " + element.Name.LocalName);
            var attrs = new AttributeSet(element);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { _context, attrs }) : Activator.CreateInstance(type, _context));
            string Attr(string name) => (string)element.Attribute(AndroidNs + name);

            if (Attr("id") != null) view.Id = table.Resolve(Attr("id"));
            if (Attr("tag") != null) view.Tag = table.Text(Attr("tag"));
            if (Attr("visibility") != null) view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), Attr("visibility"), true);
            if (Attr("enabled") != null) view.Enabled = bool.Parse(Attr("enabled"));
            if (Attr("clickable") != null) view.Clickable = bool.Parse(Attr("clickable"));
            // Layout params are always plain ViewGroup.LayoutParams, where Android builds them
            // from the parent's type, so margins and weights are not set.
            view.LayoutParameters = new ViewGroup.LayoutParams(Dimension(Attr("layout_width")), Dimension(Attr("layout_height")));
            if (view is Android.Widget.TextView text)
            {
                if (Attr("text") != null) text.Text = table.Text(Attr("text"));
                if (Attr("hint") != null) text.Hint = table.Text(Attr("hint"));
            }
            if (view is Android.Widget.CompoundButton check && Attr("checked") != null) check.Checked = bool.Parse(Attr("checked"));
            if (view is Android.Widget.ImageView image && Attr("src") != null && Attr("src").StartsWith("@drawable/")) image.SetImageResource(table.Resolve(Attr("src")));
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child, table));
            return view;
        }

        int Dimension(string value)
        {
            switch (value)
            {
                case null: case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                case "match_parent": case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
            }
            // Every unit but px is scaled as dp, unlike Android, which converts sp, pt, in and mm
            // by their own factors.
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            var px = float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            return (int)(value.EndsWith("px") ? px : px * _context.Resources.DisplayMetrics.Density);
        }

        static Type FindType(string name)
        {
            if (name.Contains('.'))
                return Phone.Current.AppAssembly.GetType(name) ?? typeof(View).Assembly.GetType(name);
            return Packages.Select(p => typeof(View).Assembly.GetType(p + name)).FirstOrDefault(t => t != null);
        }

        sealed class AttributeSet : Android.Util.IAttributeSet
        {
            readonly XElement _element;
            public AttributeSet(XElement element) { _element = element; }
            public string GetAttributeValue(string ns, string name) => (string)_element.Attribute(XName.Get(name, ns ?? string.Empty));
        }
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        string Title { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        View ActionView { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int titleRes);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetActionView(View view);
        IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        bool ExpandActionView();
        bool CollapseActionView();
        bool IsActionViewExpanded { get; }
    }

    public interface IMenuItemOnActionExpandListener : Android.Runtime.IJavaObject
    {
        bool OnMenuItemActionExpand(IMenuItem item);
        bool OnMenuItemActionCollapse(IMenuItem item);
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        void RemoveItem(int id);
        void Clear();
        void SetGroupVisible(int group, bool visible);
        int Size();
        bool HasVisibleItems { get; }
    }

    /// <summary>The menu the action bar or an action mode shows.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
        readonly Context _context;
        internal Menu(Context context) { _context = context; }

        /// <summary>
        /// The order argument is ignored and items stay in insertion order, where Android sorts
        /// them by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(_context, itemId, groupId) { Title = title };
            Items.Add(item);
            return item;
        }
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => Items[index];
        public void RemoveItem(int id) => Items.RemoveAll(i => i.ItemId == id);
        public void Clear() => Items.Clear();
        public void SetGroupVisible(int group, bool visible) { foreach (var i in Items.Where(i => i.GroupId == group)) i.SetVisible(visible); }
        public int Size() => Items.Count;
        public bool HasVisibleItems => Items.Any(i => i.IsVisible);
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        readonly Context _context;
        IMenuItemOnActionExpandListener _expandListener;
        internal MenuItem(Context context, int id, int group) { _context = context; ItemId = id; GroupId = group; }

        public int ItemId { get; }
        public int GroupId { get; }
        public string Title { get; internal set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public View ActionView { get; private set; }
        public bool IsActionViewExpanded { get; private set; }
        internal int Icon { get; private set; }

        public IMenuItem SetTitle(string title) { Title = title; return this; }
        public IMenuItem SetTitle(int titleRes) => SetTitle(_context.Resources.GetString(titleRes));
        public IMenuItem SetIcon(int iconRes) { Icon = iconRes; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
        public IMenuItem SetOnActionExpandListener(IMenuItemOnActionExpandListener listener) { _expandListener = listener; return this; }
        /// <summary>
        /// The show-as-action value is ignored.
        /// </summary>
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) => this;

        public bool ExpandActionView()
        {
            if (ActionView == null || IsActionViewExpanded) return false;
            if (_expandListener != null && !_expandListener.OnMenuItemActionExpand(this)) return false;
            IsActionViewExpanded = true;
            (ActionView as Android.Widget.SearchView)?.OnActionViewExpanded();
            return true;
        }

        public bool CollapseActionView()
        {
            if (!IsActionViewExpanded) return false;
            if (_expandListener != null && !_expandListener.OnMenuItemActionCollapse(this)) return false;
            IsActionViewExpanded = false;
            (ActionView as Android.Widget.SearchView)?.OnActionViewCollapsed();
            return true;
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly Context _context;
        public MenuInflater(Context context) { _context = context; }

        /// <summary>
        /// Only id, title, visible and icon are read, and groups one level deep; Android also reads
        /// attributes such as enabled, showAsAction and orderInCategory, and submenus.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var table = Phone.Current.Table;
            foreach (var element in XDocument.Load(table.MenuPath(menuRes)).Root.Elements())
            {
                bool isGroup = element.Name.LocalName == "group";
                int groupId = isGroup ? table.Resolve((string)element.Attribute(AndroidNs + "id")) : 0;
                foreach (var item in isGroup ? element.Elements() : new[] { element })
                {
                    var title = table.Text((string)item.Attribute(AndroidNs + "title"));
                    var added = menu.Add(groupId, table.Resolve((string)item.Attribute(AndroidNs + "id")), 0, title);
                    if ((string)item.Attribute(AndroidNs + "visible") == "false") added.SetVisible(false);
                    var icon = (string)item.Attribute(AndroidNs + "icon");
                    if (icon != null && icon.StartsWith("@drawable/")) added.SetIcon(table.Resolve(icon));
                }
            }
        }
    }

    public class ActionMode : Java.Lang.Object
    {
        readonly Android.App.Activity _activity;
        readonly ICallback _callback;
        internal ActionMode(Android.App.Activity activity, ICallback callback) { _activity = activity; _callback = callback; Menu = new Menu(activity); }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public MenuInflater MenuInflater => new MenuInflater(_activity);
        public IMenu Menu { get; }
        internal ICallback Callback => _callback;

        public void Invalidate() => _callback.OnPrepareActionMode(this, Menu);

        public void Finish()
        {
            if (_activity.CurrentActionMode != this) return;
            _activity.CurrentActionMode = null;
            _callback.OnDestroyActionMode(this);
        }

        public interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            void OnDestroyActionMode(ActionMode mode);
        }
    }
}
