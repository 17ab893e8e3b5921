// Stand-in for Android.App dialogs and the action bar: they keep what they show, and the host's
// screen prints them and takes the user's choices.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidHost;

namespace Android.App
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Dialog : Java.Lang.Object
    {
        readonly Activity _activity;
        public Dialog(Context context) { _activity = context as Activity; }
        public bool Cancelable { get; set; } = true;
        public bool IsShowing { get; private set; }
        public string Title { get; set; }
        internal event Action Dismissed;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetTitle(string title) => Title = title;

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            _activity?.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            _activity?.Dialogs.Remove(this);
            Dismissed?.Invoke();
        }

        /// <summary>
        /// Only dismisses here. Android's Cancel also notifies the dialog's cancel listener before
        /// dismissing.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        AlertDialog(Context context) : base(context) { }
        public string Message { get; private set; }
        public string[] Items { get; private set; }
        internal List<(string text, int which, EventHandler<DialogClickEventArgs> handler)> Buttons { get; } = new List<(string, int, EventHandler<DialogClickEventArgs>)>();
        EventHandler<DialogClickEventArgs> _itemHandler;

        /// <summary>A button pressed (by its text), then the dialog closes as Android's alert does.</summary>
        internal bool Press(string text)
        {
            var button = Buttons.FirstOrDefault(b => string.Equals(b.text, text, StringComparison.OrdinalIgnoreCase));
            if (button.text == null) return false;
            button.handler?.Invoke(this, new DialogClickEventArgs(button.which));
            Dismiss();
            return true;
        }

        internal bool Choose(int index)
        {
            if (Items == null || index < 0 || index >= Items.Length) return false;
            _itemHandler?.Invoke(this, new DialogClickEventArgs(index));
            Dismiss();
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly AlertDialog _dialog;
            public Builder(Context context) { _context = context; _dialog = new AlertDialog(context); }
            string Text(int id) => Phone.Current.Resources.GetString(id);

            public Builder SetTitle(string title) { _dialog.Title = title; return this; }
            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetMessage(int messageId) => SetMessage(Text(messageId));
            public Builder SetCancelable(bool cancelable) { _dialog.Cancelable = cancelable; return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _dialog.Items = items; _dialog._itemHandler = handler; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons.Add((text, -1, handler)); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons.Add((text, -2, handler)); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);
            /// <summary>
            /// Returns the same dialog object on every call, unlike Android, where each Create
            /// builds a new dialog.
            /// </summary>
            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }

    public enum ActionBarNavigationMode { Standard = 0, List = 1, Tabs = 2 }

    public class ActionBar : Java.Lang.Object
    {
        readonly Activity _activity;
        readonly List<Tab> _tabs = new List<Tab>();
        ActionBarNavigationMode _mode;
        internal ActionBar(Activity activity) { _activity = activity; }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool HomeAsUp { get; private set; }
        public bool HasEmbeddedTabs { get; private set; } = true;
        internal int Icon { get; private set; }
        internal IReadOnlyList<Tab> Tabs => _tabs;
        public Tab SelectedTab { get; private set; }

        public ActionBarNavigationMode NavigationMode
        {
            get => _mode;
            set => _mode = value;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        /// <summary>
        /// These four do nothing here. In Android they make the home area clickable, show or hide
        /// it, set its logo and show a hidden action bar.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetIcon(int resId) => Icon = resId;
        public void SetLogo(int resId) { }
        public void SetHasEmbeddedTabs(bool hasEmbeddedTabs) => HasEmbeddedTabs = hasEmbeddedTabs;
        public void Show() { }

        public Tab NewTab() => new Tab(this);
        /// <summary>
        /// Never selects the tab here. In Android the first tab added becomes the selected tab.
        /// </summary>
        public void AddTab(Tab tab) { tab.Position = _tabs.Count; _tabs.Add(tab); }

        /// <summary>In tabs mode, unselects the old tab and selects the new one in one fragment transaction.</summary>
        public void SetSelectedNavigationItem(int position) => SelectTab(_tabs[position]);

        public void SelectTab(Tab tab)
        {
            if (_mode != ActionBarNavigationMode.Tabs) return;
            var ft = _activity.FragmentManager.BeginTransaction();
            if (SelectedTab == tab) tab.Listener?.OnTabReselected(tab, ft);
            else
            {
                if (SelectedTab != null) SelectedTab.Listener?.OnTabUnselected(SelectedTab, ft);
                SelectedTab = tab;
                tab.Listener?.OnTabSelected(tab, ft);
            }
            if (!ft.IsEmpty) ft.Commit();
        }

        public interface ITabListener : Android.Runtime.IJavaObject
        {
            void OnTabSelected(Tab tab, FragmentTransaction ft);
            void OnTabUnselected(Tab tab, FragmentTransaction ft);
            void OnTabReselected(Tab tab, FragmentTransaction ft);
        }

        public class Tab : Java.Lang.Object
        {
            readonly ActionBar _bar;
            internal Tab(ActionBar bar) { _bar = bar; }
            public int Position { get; internal set; } = -1;
            public Java.Lang.Object Tag { get; private set; }
            public string Text { get; private set; }
            internal int Icon { get; private set; }
            internal ITabListener Listener { get; private set; }
            public Tab SetIcon(int resId) { Icon = resId; return this; }
            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetText(int resId) => SetText(Phone.Current.Resources.GetString(resId));
            public Tab SetTag(Java.Lang.Object tag) { Tag = tag; return this; }
            public Tab SetTabListener(ITabListener listener) { Listener = listener; return this; }
            public void Select() => _bar.SelectTab(this);
        }
    }

    /// <summary>Delivers an intent later on the app's behalf (here: a broadcast).</summary>
    public class PendingIntent : Java.Lang.Object, Android.OS.IParcelable
    {
        PendingIntent(Intent intent, bool broadcast) { Intent = intent; IsBroadcast = broadcast; }
        internal Intent Intent { get; }
        internal bool IsBroadcast { get; }
        /// <summary>
        /// requestCode and flags are ignored here, and each call returns a new object. Android
        /// returns an existing matching PendingIntent, applies UpdateCurrent and CancelCurrent, and
        /// returns null under NoCreate when none exists.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent, true);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, int flags) => new PendingIntent(intent, true);
        public void Send()
        {
            if (IsBroadcast) Phone.Current.SendBroadcast(Intent);
            else Phone.Current.StartActivity(Phone.Current.Application, Intent, -1, null);
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000 }
}
