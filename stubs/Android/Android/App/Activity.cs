// Stand-in for Android.App.Activity: a screen whose lifecycle the host runs (AndroidHost.Phone),
// with its window, action bar, options menu, fragments, dialogs and results.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidHost;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        Window _window;
        ActionBar _actionBar;
        FragmentManager _fragmentManager;
        LoaderManager _loaderManager;
        IMenu _menu;

        public Activity() { }
        /// <summary>
        /// Both arguments are ignored here; in Xamarin.Android this constructor wraps the given
        /// Java object handle.
        /// </summary>
        public Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Intent Intent { get; set; }
        public Application Application => Phone.Current.Application;
        public Window Window => _window ?? (_window = new Window(this));
        public ActionBar ActionBar => _actionBar ?? (_actionBar = new ActionBar(this));
        public FragmentManager FragmentManager => _fragmentManager ?? (_fragmentManager = new FragmentManager(this));
        public LoaderManager LoaderManager => _loaderManager ?? (_loaderManager = new LoaderManagerImpl());
        public MenuInflater MenuInflater => new MenuInflater(this);
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public string Title { get; set; }
        public Android.Media.Stream VolumeControlStream { get; set; } = Android.Media.Stream.NotificationDefault;
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        internal bool ProgressVisible { get; private set; }
        internal List<Dialog> Dialogs { get; } = new List<Dialog>();
        internal ActionMode CurrentActionMode { get; set; }
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }
        internal ActivityState State { get; set; }

        /// <summary>
        /// Always records the feature and returns true. Android returns whether the feature is
        /// supported and throws if it is requested after content has been added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures feature) { Window.Features.Add(feature); return true; }
        public void SetProgressBarIndeterminateVisibility(bool visible) => ProgressVisible = visible;

        public virtual void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.Content, true);
        }
        public virtual void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view);
        }

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (Phone.Current.Looper.IsCurrentThread) action();
            else Phone.Current.Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Phone.Current.FinishActivity(this);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Phone.Current.StartActivity(this, intent, requestCode, null);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

        public void InvalidateOptionsMenu() => _menu = null;

        public ActionMode StartActionMode(ActionMode.ICallback callback)
        {
            CurrentActionMode?.Finish();
            var mode = new ActionMode(this, callback);
            if (!callback.OnCreateActionMode(mode, mode.Menu)) return null;
            callback.OnPrepareActionMode(mode, mode.Menu);
            CurrentActionMode = mode;
            return mode;
        }

        /// <summary>The options menu as the action bar shows it: built once, again after an invalidation.</summary>
        internal IMenu OptionsMenu
        {
            get
            {
                if (_menu != null) return _menu;
                var menu = _menu = new Menu(this);
                var fragments = FragmentManager.Active.Where(f => f.HasOptionsMenu && f.IsAdded).ToList();
                if (OnCreateOptionsMenu(menu))
                    foreach (var f in fragments) f.OnCreateOptionsMenu(menu, MenuInflater);
                OnPrepareOptionsMenu(menu);
                foreach (var f in fragments) f.OnPrepareOptionsMenu(menu);
                return menu;
            }
        }

        /// <summary>A menu item chosen: the activity first, then its fragments.</summary>
        internal bool DispatchOptionsItemSelected(IMenuItem item)
        {
            if (OnOptionsItemSelected(item)) return true;
            return FragmentManager.Active.Where(f => f.HasOptionsMenu && f.IsAdded).Any(f => f.OnOptionsItemSelected(item));
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        // The host drives the lifecycle through these.
        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() { FragmentManager.ExecutePendingTransactions(); OnStart(); FragmentManager.MoveTo(ActivityState.Started); }
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() { OnResume(); FragmentManager.MoveTo(ActivityState.Resumed); OnPostResume(); }
        internal void PerformPause() { FragmentManager.MoveTo(ActivityState.Started); OnPause(); }
        internal void PerformStop() { FragmentManager.MoveTo(ActivityState.Created); OnStop(); }
        internal void PerformDestroy()
        {
            foreach (var dialog in Dialogs.ToList()) dialog.Dismiss();
            FragmentManager.MoveTo(ActivityState.Destroyed);
            (_loaderManager as LoaderManagerImpl)?.Destroy();
            OnDestroy();
        }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        /// <summary>Back as the system handles it: action mode, expanded action view, cancelable dialog, then the activity.</summary>
        internal void PerformBack()
        {
            if (CurrentActionMode != null) { CurrentActionMode.Finish(); return; }
            var expanded = (_menu as Menu)?.Items.FirstOrDefault(i => i.IsActionViewExpanded);
            if (expanded != null) { expanded.CollapseActionView(); return; }
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
            OnBackPressed();
        }
    }

    internal enum ActivityState { Initialized, Created, Started, Resumed, Destroyed }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>An activity's window: the decor view holding the content frame.</summary>
    public class Window : Java.Lang.Object
    {
        internal Window(Activity activity)
        {
            DecorView = new Android.Widget.FrameLayout(activity);
            Content = new Android.Widget.FrameLayout(activity) { Id = Android.Resource.Id.Content };
            DecorView.AddView(Content);
        }
        public ViewGroup DecorView { get; }
        internal ViewGroup Content { get; }
        internal HashSet<WindowFeatures> Features { get; } = new HashSet<WindowFeatures>();
    }
}
