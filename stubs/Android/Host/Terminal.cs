// Part of the host: the phone's screen as text, and the typed commands a person (or a test)
// uses to work it: one command a line, naming a view by id name, tag or shown text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        public const string Help = "commands: screen | tap X | longtap X | type X TEXT | key X enter | check X | menu ITEM | tab N | row LIST N | dialog BUTTON | dialog item N | back | open URI | broadcast ACTION [key=value ...] | contact add NAME NUMBER[,NUMBER] [EMAIL[,EMAIL]] [ADDRESS] | launch | wait MS | quit";

        /// <summary>The top activity's screen as text: action bar, views, dialogs, action mode, notifications.</summary>
        public string Screen() => Run(() => {
            var sb = new StringBuilder();
            var activity = TopActivity;
            if (activity == null) return "== home screen (the app is not in front)\n";
            var bar = activity.ActionBar;
            sb.Append("== ").Append(activity.GetType().Name);
            var title = bar.Title ?? activity.Title;
            if (!string.IsNullOrEmpty(title)) sb.Append(" | title: ").Append(title);
            if (bar.HomeAsUp) sb.Append(" | up");
            if (activity.ProgressVisible) sb.Append(" | (busy)");
            sb.AppendLine();
            if (bar.NavigationMode == ActionBarNavigationMode.Tabs && bar.Tabs.Count > 0)
                sb.Append("tabs: ").AppendLine(string.Join("  ", bar.Tabs.Select(t => (t == bar.SelectedTab ? "*" : "") + t.Position + ":" + (t.Text ?? Resources.GetResourceEntryName(t.Icon)))));
            var mode = activity.CurrentActionMode;
            if (mode != null)
                sb.Append("action mode: ").Append(mode.Title).Append(" | menu: ").AppendLine(string.Join(" | ", ((Menu)mode.Menu).Items.Where(i => i.IsVisible).Select(Describe)));
            else
            {
                var items = ((Menu)activity.OptionsMenu).Items.Where(i => i.IsVisible).ToList();
                if (items.Count > 0) sb.Append("menu: ").AppendLine(string.Join(" | ", items.Select(Describe)));
                foreach (var item in items.Where(i => i.IsActionViewExpanded)) Print(sb, item.ActionView, 1);
            }
            Print(sb, activity.Window.DecorView, 0);
            foreach (var dialog in activity.Dialogs.OfType<AlertDialog>())
            {
                sb.Append("dialog: ").Append(dialog.Title ?? "");
                if (!string.IsNullOrEmpty(dialog.Message)) sb.Append(" | ").Append(dialog.Message.Replace("\n", " "));
                if (dialog.Items != null) sb.Append(" | items: ").Append(string.Join(" ", dialog.Items.Select((t, i) => "[" + i + "] " + t)));
                sb.Append(" | buttons: ").AppendLine(string.Join(" ", dialog.Buttons.Select(b => "[" + b.text + "]")));
            }
            var notifications = (NotificationManager)GetSystemService(Context.NotificationService, null);
            lock (notifications.Posted)
                foreach (var n in notifications.Posted.Values)
                    sb.Append("notification: ").Append(n.Title).Append(" | ").Append(n.Text).Append(n.Actions.Count > 0 ? " | actions: " + string.Join(" ", n.Actions.Select(a => "[" + a.title + "]")) : "").AppendLine();
            return sb.ToString();
        });

        string Describe(MenuItem item) => (Resources.GetResourceEntryName(item.ItemId) ?? item.ItemId.ToString()) + (string.IsNullOrEmpty(item.Title) ? "" : " \"" + item.Title + "\"") + (item.IsActionViewExpanded ? " (open)" : "");

        string IdName(View view) => view.Id == 0 ? null : Resources.GetResourceEntryName(view.Id);
        static string TagText(View view) => view.Tag != null && view.Tag.Value != null ? view.Tag.ToString() : null;

        void Print(StringBuilder sb, View view, int depth)
        {
            if (view.Visibility == ViewStates.Gone) return;
            var id = IdName(view);
            var tag = TagText(view);
            bool plainGroup = view is ViewGroup && !(view is AdapterView) && !(view is SearchView) && id == null && tag == null;
            if (!plainGroup)
            {
                sb.Append(new string(' ', depth * 2)).Append(view.GetType().Name);
                if (id != null) sb.Append(" #").Append(id);
                if (tag != null) sb.Append(" tag=").Append(tag);
                switch (view)
                {
                    case CompoundButton c: sb.Append(c.Checked ? " [x]" : " [ ]"); if (c.Text.Length > 0) sb.Append(" \"").Append(c.Text).Append('"'); break;
                    case TextView t when t.Text.Length > 0: sb.Append(" \"").Append(t.Text.Replace("\n", "\\n")).Append('"'); break;
                    case TextView t when !string.IsNullOrEmpty(t.Hint): sb.Append(" hint=\"").Append(t.Hint).Append('"'); break;
                    case SearchView s: sb.Append(" query=\"").Append(s.Query).Append('"'); if (!string.IsNullOrEmpty(s.QueryHint)) sb.Append(" hint=\"").Append(s.QueryHint).Append('"'); break;
                    case ImageView i when i.ImageName != null: sb.Append(" image=").Append(i.ImageName); break;
                    case Android.Webkit.WebView w: sb.Append(" url=").Append(w.Url); break;
                    case ListView l: sb.Append(" rows=").Append(l.Adapter?.Count ?? 0); break;
                }
                if (view.Visibility == ViewStates.Invisible) sb.Append(" (invisible)");
                if (!view.Enabled) sb.Append(" (disabled)");
                sb.AppendLine();
            }
            if (view is ViewGroup group && view.Visibility == ViewStates.Visible)
                for (int i = 0; i < group.ChildCount; i++)
                {
                    if (view is ListView) sb.Append(new string(' ', (depth + 1) * 2)).Append("row ").Append(i).AppendLine(":");
                    Print(sb, group.GetChildAt(i), plainGroup ? depth : depth + (view is ListView ? 2 : 1));
                }
        }

        IEnumerable<View> Visible(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var v in Visible(child)) yield return v;
        }

        /// <summary>A shown view by id name, tag or text (in that order of preference).</summary>
        public View FindView(string name)
        {
            var activity = TopActivity ?? throw new InvalidOperationException("no activity on screen");
            var roots = new List<View> { activity.Window.DecorView };
            if (activity.CurrentActionMode == null)
                roots.AddRange(((Menu)activity.OptionsMenu).Items.Where(i => i.IsActionViewExpanded).Select(i => i.ActionView));
            var views = roots.SelectMany(Visible).ToList();
            return views.FirstOrDefault(v => IdName(v) == name)
                ?? views.FirstOrDefault(v => TagText(v) == name)
                ?? views.FirstOrDefault(v => v is TextView t && string.Equals(t.Text, name, StringComparison.OrdinalIgnoreCase))
                ?? views.FirstOrDefault(v => v is TextView t && string.Equals(t.Hint, name, StringComparison.OrdinalIgnoreCase))
                ?? views.FirstOrDefault(v => v is SearchView s && string.Equals(s.QueryHint, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("no view '" + name + "' on screen");
        }

        /// <summary>A tap: touch handlers first, then the deepest view that takes the click, or the list row it lies in.</summary>
        void Tap(View view, bool longPress)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (!v.Enabled) throw new InvalidOperationException("'" + (IdName(v) ?? TagText(v) ?? v.GetType().Name) + "' is disabled");
                if (!longPress && (v.DispatchTouch(MotionEventActions.Down) | v.DispatchTouch(MotionEventActions.Up))) return;
                if (longPress ? v.PerformLongClick() : v.PerformClick()) return;
                if (v.Parent is ListView list)
                {
                    int position = list.IndexOfChild(v);
                    long id = list.Adapter.GetItemId(position);
                    if (longPress) list.PerformItemLongClick(v, position, id); else list.PerformItemClick(v, position, id);
                    return;
                }
            }
        }

        IMenuItem FindMenuItem(Activity activity, string name)
        {
            if (name == "home" || name == "up") return new MenuItem(activity, Android.Resource.Id.Home, 0) { Title = "up" };
            var menu = (Menu)(activity.CurrentActionMode?.Menu ?? activity.OptionsMenu);
            return menu.Items.FirstOrDefault(i => i.IsVisible && (Resources.GetResourceEntryName(i.ItemId) == name || string.Equals(i.Title, name, StringComparison.OrdinalIgnoreCase)))
                ?? throw new InvalidOperationException("no menu item '" + name + "'");
        }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                bool closes = quoted && c == '"' && (i + 1 == line.Length || line[i + 1] == ' ');
                if (c == '"' && !any) { quoted = true; any = true; }
                else if (closes) quoted = false;
                else if (c == ' ' && !quoted) { if (any) words.Add(current.ToString()); current.Clear(); any = false; }
                else { current.Append(c); any = true; }
            }
            if (any) words.Add(current.ToString());
            return words;
        }

        /// <summary>Runs one typed command on the UI thread and lets the phone settle. Returns false on quit.</summary>
        public bool Do(string line)
        {
            var words = Split(line.Trim());
            if (words.Count == 0) return true;
            string Rest(int from) => string.Join(" ", words.Skip(from));
            switch (words[0])
            {
                case "quit": return false;
                case "screen": break;
                case "wait": Thread.Sleep(int.Parse(words[1])); break;
                case "back": Back(); break;
                case "launch": Launch(); break;
                case "tap": Run(() => Tap(FindView(Rest(1)), false)); break;
                case "longtap": Run(() => Tap(FindView(Rest(1)), true)); break;
                case "check": Run(() => ((CompoundButton)FindView(Rest(1))).PerformClick()); break;
                case "type":
                    Run(() => {
                        var view = FindView(words[1]);
                        if (view is SearchView search) search.SetQuery(Rest(2), false);
                        else ((TextView)view).Text = Rest(2);
                    });
                    break;
                case "key":
                    Run(() => {
                        var view = FindView(words[1]);
                        var code = words[2] == "enter" ? Keycode.Enter : words[2] == "del" ? Keycode.Del : (Keycode)Enum.Parse(typeof(Keycode), words[2], true);
                        if (view is SearchView search && code == Keycode.Enter) search.SetQuery(search.Query, true);
                        else { view.DispatchKey(code, KeyEventActions.Down); view.DispatchKey(code, KeyEventActions.Up); }
                    });
                    break;
                case "menu":
                    Run(() => {
                        var activity = TopActivity;
                        var item = FindMenuItem(activity, Rest(1));
                        if (activity.CurrentActionMode != null) activity.CurrentActionMode.Callback.OnActionItemClicked(activity.CurrentActionMode, item);
                        else if (item.ActionView != null) { if (!item.ExpandActionView()) item.CollapseActionView(); }
                        else activity.DispatchOptionsItemSelected(item);
                    });
                    break;
                case "tab": Run(() => TopActivity.ActionBar.SetSelectedNavigationItem(int.Parse(words[1]))); break;
                case "row": Run(() => ((ListView)FindView(words[1])).ClickRow(int.Parse(words[2]))); break;
                case "dialog":
                    Run(() => {
                        var dialog = TopActivity?.Dialogs.OfType<AlertDialog>().LastOrDefault() ?? throw new InvalidOperationException("no dialog on screen");
                        if (words[1] == "item" ? !dialog.Choose(int.Parse(words[2])) : !dialog.Press(Rest(1)))
                            throw new InvalidOperationException("the dialog has no '" + Rest(1) + "'");
                    });
                    break;
                case "open":
                    var uri = Android.Net.Uri.Parse(words[1]);
                    var open = new Intent(uri.Scheme == "tel" ? Intent.ActionCall : Intent.ActionView, uri).AddFlags(ActivityFlags.NewTask);
                    StartActivity(Application, open, -1, null);
                    break;
                case "broadcast":
                    var intent = new Intent(words[1]);
                    foreach (var pair in words.Skip(2).Select(w => w.Split(new[] { '=' }, 2))) intent.PutExtra(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
                    SendBroadcast(intent);
                    break;
                case "contact" when words.Count >= 4 && words[1] == "add":
                    Contacts.AddContact(words[2], words[3].Split(','), words.Count > 4 ? words[4].Split(',') : new string[0], words.Count > 5 ? words[5] : null);
                    Note("[contacts] added " + words[2]);
                    break;
                default: throw new InvalidOperationException("unknown command '" + words[0] + "'. " + Help);
            }
            WaitIdle();
            return true;
        }
    }
}
