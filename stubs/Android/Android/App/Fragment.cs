// Stand-in for Android.App fragments: Fragment, ListFragment, DialogFragment and the activity's
// FragmentManager, whose transactions run on the UI thread after the current message, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        LoaderManager _loaderManager;

        public Fragment() { }
        public Fragment(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Activity Activity { get; internal set; }
        public View View { get; internal set; }
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public LoaderManager LoaderManager => _loaderManager ?? (_loaderManager = new LoaderManagerImpl());
        public Android.Content.Res.Resources Resources => Phone.Current.Resources;
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool HasOptionsMenu { get; private set; }
        public bool IsAdded => Activity != null && State > ActivityState.Initialized && !Removing;
        public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;
        internal ActivityState State { get; set; }
        internal bool Removing { get; set; }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params object[] args) => Resources.GetString(resId, args);
        public void SetHasOptionsMenu(bool hasMenu) { HasOptionsMenu = hasMenu; Activity?.InvalidateOptionsMenu(); }
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Phone.Current.StartActivity(Activity, intent, requestCode, this);

        public static Fragment Instantiate(Context context, string fname)
        {
            // The fname match here ignores case and searches only the host's app assembly, and the
            // context argument is unused; Android loads the exact class name. An unknown name
            // makes First throw InvalidOperationException, where Android throws
            // Fragment.InstantiationException.
            var type = Phone.Current.AppAssembly.GetTypes().First(t => string.Equals(t.FullName, fname, StringComparison.OrdinalIgnoreCase));
            return (Fragment)Activator.CreateInstance(type);
        }

        public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        internal void Destroyed() { (_loaderManager as LoaderManagerImpl)?.Destroy(); _loaderManager = null; }
    }

    public class ListFragment : Fragment
    {
        ListView _list;
        IListAdapter _adapter;

        public ListFragment() { }
        public ListFragment(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public ListView ListView { get { EnsureList(); return _list; } }
        public IListAdapter ListAdapter
        {
            get => _adapter;
            set { _adapter = value; if (View != null) ListView.Adapter = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var frame = new FrameLayout(Activity);
            frame.AddView(new ListView(Activity) { Id = Android.Resource.Id.List });
            frame.AddView(new TextView(Activity) { Id = Android.Resource.Id.Empty, Visibility = ViewStates.Gone });
            return frame;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) => EnsureList();

        void EnsureList()
        {
            if (_list != null) return;
            _list = View?.FindViewById<ListView>(Android.Resource.Id.List) ?? throw new InvalidOperationException("Content has view with id attribute 'android.R.id.list' that is not a ListView class");
            _list.EmptyView = View.FindViewById(Android.Resource.Id.Empty);
            _list.ItemClick += (sender, e) => OnListItemClick(_list, e.View, e.Position, e.Id);
            if (_adapter != null) _list.Adapter = _adapter;
        }

        public virtual void OnListItemClick(ListView l, View v, int position, long id) { }
        internal void ForgetList() => _list = null;
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        public DialogFragment(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Dialog Dialog { get; private set; }
        /// <summary>
        /// Changing this after the dialog exists has no effect here, because CreateDialog copies it
        /// only once. Android's setCancelable also updates a dialog that already exists.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public void Dismiss()
        {
            Dialog?.Dismiss();
            if (IsAdded) FragmentManager.BeginTransaction().Remove(this).Commit();
        }

        internal void CreateDialog()
        {
            Dialog = OnCreateDialog(null);
            Dialog.Cancelable = Cancelable;
            Dialog.Dismissed += () => { if (IsAdded && !Removing) FragmentManager.BeginTransaction().Remove(this).Commit(); };
            Dialog.Show();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        internal readonly List<Action> Operations = new List<Action>();
        internal FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { Operations.Add(() => _manager.AddFragment(fragment, containerViewId, tag)); return this; }
        public FragmentTransaction Add(Fragment fragment, string tag) { Operations.Add(() => _manager.AddFragment(fragment, 0, tag)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            Operations.Add(() => {
                foreach (var old in _manager.Active.Where(f => f.Id == containerViewId && f != fragment).ToList()) _manager.RemoveFragment(old);
                if (!_manager.Active.Contains(fragment)) _manager.AddFragment(fragment, containerViewId, tag);
            });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { Operations.Add(() => _manager.RemoveFragment(fragment)); return this; }
        public FragmentTransaction Detach(Fragment fragment) { Operations.Add(() => _manager.DetachFragment(fragment)); return this; }
        public FragmentTransaction Attach(Fragment fragment) { Operations.Add(() => _manager.AttachFragment(fragment)); return this; }
        public bool IsEmpty => Operations.Count == 0;

        /// <summary>Runs on the UI thread after the current message, or when the activity starts.</summary>
        public int Commit()
        {
            // The operations are copied, and a transaction can be committed more than once, with
            // its operations queued again each time. Android throws IllegalStateException on a
            // second commit.
            _manager.Enqueue(Operations.ToList());
            // This always returns 0. Android returns the back stack identifier, or a negative
            // number when the transaction is not on the back stack.
            return 0;
        }
    }

    /// <summary>The activity's fragments; each follows the activity's state.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity _activity;
        internal readonly List<Fragment> Active = new List<Fragment>();
        internal FragmentManager(Activity activity) { _activity = activity; }

        readonly List<List<Action>> _pending = new List<List<Action>>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Enqueue(List<Action> operations)
        {
            _pending.Add(operations);
            Phone.Current.Post(() => ExecutePendingTransactions());
        }
        public bool ExecutePendingTransactions()
        {
            bool any = _pending.Count > 0;
            while (_pending.Count > 0)
            {
                var operations = _pending[0];
                _pending.RemoveAt(0);
                foreach (var op in operations) op();
            }
            return any;
        }

        internal void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (_activity.IsDestroyed) return;
            fragment.Id = containerId;
            fragment.Tag = tag;
            fragment.Removing = false;
            Active.Add(fragment);
            fragment.Activity = _activity;
            fragment.OnAttach(_activity);
            fragment.State = ActivityState.Created;
            fragment.OnCreate(null);
            CreateView(fragment);
            if (fragment.HasOptionsMenu) _activity.InvalidateOptionsMenu();
            Advance(fragment, _activity.State);
        }

        void CreateView(Fragment fragment)
        {
            if (fragment is DialogFragment dialogFragment) { dialogFragment.CreateDialog(); return; }
            var container = fragment.Id == 0 ? null : _activity.FindViewById<ViewGroup>(fragment.Id);
            // This throws InvalidOperationException. Android throws IllegalArgumentException, with
            // a message of this same form.
            if (fragment.Id != 0 && container == null)
                throw new InvalidOperationException("No view found for id 0x" + fragment.Id.ToString("x") + " (" + Phone.Current.Resources.GetResourceEntryName(fragment.Id) + ") for fragment " + fragment.GetType().Name);
            fragment.View = fragment.OnCreateView(_activity.LayoutInflater, container, null);
            if (fragment.View != null)
            {
                container?.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }
            fragment.OnActivityCreated(null);
        }

        void DestroyView(Fragment fragment)
        {
            if (fragment.View == null) return;
            fragment.OnDestroyView();
            (fragment.View.Parent as ViewGroup)?.RemoveView(fragment.View);
            fragment.View = null;
            (fragment as ListFragment)?.ForgetList();
        }

        void Advance(Fragment fragment, ActivityState target)
        {
            if (fragment.State < ActivityState.Started && target >= ActivityState.Started) { fragment.State = ActivityState.Started; fragment.OnStart(); }
            if (fragment.State < ActivityState.Resumed && target >= ActivityState.Resumed) { fragment.State = ActivityState.Resumed; fragment.OnResume(); }
        }

        void Retreat(Fragment fragment, ActivityState target)
        {
            if (fragment.State == ActivityState.Resumed && target < ActivityState.Resumed) { fragment.State = ActivityState.Started; fragment.OnPause(); }
            if (fragment.State == ActivityState.Started && target < ActivityState.Started) { fragment.State = ActivityState.Created; fragment.OnStop(); }
            if (fragment.State == ActivityState.Created && target < ActivityState.Created)
            {
                DestroyView(fragment);
                fragment.State = ActivityState.Initialized;
                fragment.OnDestroy();
                fragment.Destroyed();
                fragment.OnDetach();
                fragment.Activity = null;
            }
        }

        internal void MoveTo(ActivityState state)
        {
            foreach (var fragment in Active.ToList())
            {
                if (state != ActivityState.Destroyed && state > fragment.State) Advance(fragment, state);
                else Retreat(fragment, state == ActivityState.Destroyed ? ActivityState.Initialized : state);
            }
            if (state == ActivityState.Destroyed) Active.Clear();
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!Active.Remove(fragment)) return;
            fragment.Removing = true;
            (fragment as DialogFragment)?.Dialog?.Dismiss();
            Retreat(fragment, ActivityState.Initialized);
            if (fragment.HasOptionsMenu) _activity.InvalidateOptionsMenu();
        }

        /// <summary>
        /// The fragment stays in Active, in the Created state, with its Activity still set, so
        /// IsAdded stays true after detaching. On Android, IsAdded is false once a fragment is
        /// detached.
        /// </summary>
        internal void DetachFragment(Fragment fragment)
        {
            if (fragment.State == ActivityState.Resumed) { fragment.State = ActivityState.Started; fragment.OnPause(); }
            if (fragment.State == ActivityState.Started) { fragment.State = ActivityState.Created; fragment.OnStop(); }
            DestroyView(fragment);
        }

        /// <summary>
        /// No check is made that the fragment was detached, so attaching an attached fragment
        /// builds and adds a second view. Android ignores Attach for a fragment that is not
        /// detached.
        /// </summary>
        internal void AttachFragment(Fragment fragment)
        {
            CreateView(fragment);
            Advance(fragment, _activity.State);
        }
    }
}
