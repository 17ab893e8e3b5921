// Stand-in for Android.Widget's adapter views, adapters and the search view: a list asks its
// adapter for every row, after each change of the data, on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        bool IsEmpty { get; }
    }

    public interface IListAdapter : IAdapter { }

    public interface ISectionIndexer : Android.Runtime.IJavaObject
    {
        Java.Lang.Object[] GetSections();
        int GetPositionForSection(int sectionIndex);
        int GetSectionForPosition(int position);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action DataSetChanged;
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool IsEmpty => Count == 0;
        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    public abstract class ArrayAdapter : BaseAdapter
    {
        public override Java.Lang.Object GetItem(int position) => ItemObject(position);
        internal abstract Java.Lang.Object ItemObject(int position);
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        readonly List<T> _items;
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects) { }
        /// <summary>
        /// The items are copied, so later changes to the caller's list never show here. Android's
        /// ArrayAdapter keeps the list it is given.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { Context = context; _items = objects.ToList(); }
        public Context Context { get; }
        public override int Count => _items.Count;
        public new T GetItem(int position) => _items[position];
        internal override Java.Lang.Object ItemObject(int position) => _items[position] as Java.Lang.Object;
        public override long GetItemId(int position) => position;
        /// <summary>
        /// The resource id is ignored and convertView is never reused; every call makes a fresh
        /// TextView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(Context) { Text = _items[position]?.ToString() };
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public View EmptyView { get; set; }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null) return false;
            ItemLongClick(this, new ItemLongClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
            public bool Handled { get; set; } = true;
        }
    }

    public class ListView : AdapterView
    {
        IListAdapter _adapter;
        bool _refreshPosted;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool FastScrollEnabled { get; set; }
        public int DividerHeight { get; set; } = 1;
        /// <summary>
        /// FirstVisiblePosition is always 0, and the two SetSelection calls below do nothing,
        /// unlike Android, which scrolls the list.
        /// </summary>
        public int FirstVisiblePosition => 0;

        public IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter old) old.DataSetChanged -= PostRefresh;
                _adapter = value;
                if (_adapter is BaseAdapter adapter) adapter.DataSetChanged += PostRefresh;
                PostRefresh();
            }
        }

        public void SetSelectionFromTop(int position, int y) { }
        public void SetSelection(int position) { }

        void PostRefresh()
        {
            if (_refreshPosted) return;
            _refreshPosted = true;
            Phone.Current.Post(Refresh);
        }

        /// <summary>Asks the adapter for every row; shows the empty view instead when there is none.</summary>
        internal void Refresh()
        {
            _refreshPosted = false;
            RemoveAllViews();
            int count = _adapter?.Count ?? 0;
            int top = 0;
            for (int i = 0; i < count; i++)
            {
                // Every row is built, and convertView is always null. Android builds only the
                // visible rows and passes in recycled views.
                var row = _adapter.GetView(i, null, this);
                if (row == null) continue;
                if (row.Parent != null) (row.Parent as ViewGroup)?.RemoveView(row);
                AddView(row);
                row.Top = top;
                top += row.Height + DividerHeight;
            }
            if (EmptyView != null && _adapter != null)
            {
                EmptyView.Visibility = count == 0 ? ViewStates.Visible : ViewStates.Gone;
                Visibility = count == 0 ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>The row at a position, as a tap on it would give it (fresh when the list is not drawn yet).</summary>
        public void ClickRow(int position)
        {
            if (_adapter == null || position < 0 || position >= _adapter.Count) throw new ArgumentOutOfRangeException(nameof(position), "no row " + position);
            PerformItemClick(GetChildAt(position), position, _adapter.GetItemId(position));
        }
    }

    public class SearchView : LinearLayout
    {
        string _query = string.Empty;
        IOnQueryTextListener _queryListener;
        IOnCloseListener _closeListener;

        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Query => _query;
        public string QueryHint { get; private set; }
        public bool Iconified { get; set; } = true;
        public bool IconifiedByDefault { get; private set; } = true;
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;

        public void SetQueryHint(string hint) => QueryHint = hint;
        public void SetIconifiedByDefault(bool iconified) { IconifiedByDefault = iconified; Iconified = iconified; }
        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _queryListener = listener;
        public void SetOnCloseListener(IOnCloseListener listener) => _closeListener = listener;

        public void SetQuery(string query, bool submit)
        {
            var text = query ?? string.Empty;
            if (text != _query)
            {
                _query = text;
                _queryListener?.OnQueryTextChange(text);
                QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(text));
            }
            // A query of only spaces is submitted here; Android submits only when the trimmed
            // query is not empty. Both the listener and the event are called here.
            if (submit && text.Length > 0)
            {
                _queryListener?.OnQueryTextSubmit(text);
                QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(text));
            }
        }

        /// <summary>The close button: clears the query, or collapses when empty.</summary>
        public void Close()
        {
            // In this stub the close listener is asked first whatever the query holds, and an
            // unhandled close both clears the query and iconifies. Android clears a non-empty
            // query, and asks the listener only when the query is empty and the view is iconified
            // by default.
            if (_closeListener != null && _closeListener.OnClose()) return;
            SetQuery(string.Empty, false);
            Iconified = true;
        }

        public virtual void OnActionViewExpanded() => Iconified = false;
        public virtual void OnActionViewCollapsed() { SetQuery(string.Empty, false); Iconified = true; }

        public interface IOnQueryTextListener : Android.Runtime.IJavaObject
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        public interface IOnCloseListener : Android.Runtime.IJavaObject
        {
            bool OnClose();
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) { NewText = newText; }
            public string NewText { get; }
            public bool Handled { get; set; }
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(string query) { Query = query; }
            public string Query { get; }
            public bool Handled { get; set; }
        }
    }
}

namespace Android.Widget
{
    /// <summary>An adapter over a cursor: a row per cursor row, the row id from its _id column.</summary>
    public abstract class CursorAdapter : BaseAdapter
    {
        /// <summary>
        /// autoRequery is ignored; no observer is registered on the cursor.
        /// </summary>
        protected CursorAdapter(Context context, Android.Database.ICursor c, bool autoRequery) { Context = context; Cursor = c; }
        public Context Context { get; }
        public Android.Database.ICursor Cursor { get; private set; }
        public override int Count => Cursor == null || Cursor.IsClosed ? 0 : Cursor.Count;
        public override Java.Lang.Object GetItem(int position) => Cursor != null && Cursor.MoveToPosition(position) ? (Java.Lang.Object)Cursor : null;
        public override long GetItemId(int position) => Cursor != null && Cursor.MoveToPosition(position) ? Cursor.GetLong(Cursor.GetColumnIndex("_id")) : 0;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (!Cursor.MoveToPosition(position)) throw new InvalidOperationException("couldn't move cursor to position " + position);
            var view = convertView ?? NewView(Context, Cursor, parent);
            BindView(view, Context, Cursor);
            return view;
        }

        public abstract View NewView(Context context, Android.Database.ICursor cursor, ViewGroup parent);
        public abstract void BindView(View view, Context context, Android.Database.ICursor cursor);

        /// <summary>Puts in a new cursor and returns the old one, not closed.</summary>
        public virtual Android.Database.ICursor SwapCursor(Android.Database.ICursor newCursor)
        {
            // Android's swapCursor returns null and does not notify when the same cursor is passed
            // in again. This stub always notifies and returns the old cursor.
            var old = Cursor;
            Cursor = newCursor;
            NotifyDataSetChanged();
            return old;
        }
    }
}
