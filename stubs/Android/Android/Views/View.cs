// Stand-in for Android.Views.View and ViewGroup: views keep their state (id, tag, visibility,
// enabled, children, layout params) and raise their events when the host's input says so.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject { }

    public class View : Java.Lang.Object
    {
        ViewTreeObserver _observer;

        public View(Context context) { Context = context; }
        public View(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public View(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context) { }

        public Context Context { get; }
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public float Alpha { get; set; } = 1f;
        public Drawable Background { get; private set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Top { get; internal set; }
        /// <summary>
        /// Left is always 0 in this stub, unlike Android, where it is the view's left edge within
        /// its parent after layout; Layout never stores the l it is given.
        /// </summary>
        public int Left => 0;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public View RootView
        {
            get { View v = this; while (v.Parent is View p) v = p; return v; }
        }

        /// <summary>Sizes come from a fixed screen: fixed sizes as given, match_parent fills the parent, wrap_content is a line.</summary>
        public int Width => Size(LayoutParameters?.Width ?? ViewGroup.LayoutParams.MatchParent, true);
        public int Height => Size(LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent, false);

        /// <summary>
        /// In this stub, Width and Height are worked out from the layout params and the display on
        /// each read, unlike Android, which reports the size set by the last layout pass. A
        /// wrap_content width is the parent's width capped at 300, and a wrap_content height is 48
        /// times the density; for example, at density 2 that gives 96.
        /// </summary>
        int Size(int spec, bool horizontal)
        {
            if (spec >= 0) return spec;
            var metrics = Context.Resources.DisplayMetrics;
            int parent = Parent is View p ? (horizontal ? p.Width : p.Height) : (horizontal ? metrics.WidthPixels : metrics.HeightPixels);
            if (spec == ViewGroup.LayoutParams.MatchParent) return parent;
            return horizontal ? Math.Min(parent, 300) : (int)(48 * metrics.Density);
        }

        public ViewTreeObserver ViewTreeObserver
        {
            get { var root = RootView; return root._observer ?? (root._observer = new ViewTreeObserver()); }
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<KeyEventArgs> KeyPress;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null) return false;
            var args = new LongClickEventArgs(true);
            LongClick(this, args);
            return args.Handled;
        }

        /// <summary>A touch as the host sends it; true when a touch handler took it.</summary>
        public bool DispatchTouch(MotionEventActions action)
        {
            if (Touch == null) return false;
            var args = new TouchEventArgs(true, new MotionEvent(action));
            Touch(this, args);
            return args.Handled;
        }

        /// <summary>A key as the host sends it; false when no handler took it.</summary>
        public virtual bool DispatchKey(Keycode code, KeyEventActions action)
        {
            if (KeyPress == null) return false;
            var args = new KeyEventArgs(false, code, new KeyEvent(action, code));
            KeyPress(this, args);
            return args.Handled;
        }

        public View FindViewById(int id) => id == 0 ? null : Find(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewWithTag(Java.Lang.Object tag) => Find(v => v.Tag != null && v.Tag.Equals(tag));
        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;
        public void SetBackgroundResource(int resId) => Background = resId == 0 ? null : new ColorDrawableRef(Context.Resources.GetResourceEntryName(resId));
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawableRef(color.ToString());
        /// <summary>
        /// SetLayerType and Invalidate do nothing here; Android's Invalidate schedules a redraw,
        /// but nothing here ever calls OnDraw from it.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint) { }
        public void Invalidate() { }
        /// <summary>
        /// The state array built here is thrown away; Android applies the new state to the view's
        /// drawables.
        /// </summary>
        public void RefreshDrawableState() => OnCreateDrawableState(0);
        protected virtual int[] OnCreateDrawableState(int extraSpace) => new int[extraSpace];
        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
        {
            // Here the copy starts at the first 0 entry, or overwrites the tail of the array when
            // there is none. Android's mergeDrawableStates copies in after the last non-zero entry
            // instead.
            int i = Array.IndexOf(baseState, 0);
            if (i < 0) i = baseState.Length - additionalState.Length;
            Array.Copy(additionalState, 0, baseState, i, additionalState.Length);
            return baseState;
        }

        /// <summary>
        /// Both measure specs are ignored in this stub, unlike Android, which hands them to
        /// onMeasure.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { MeasuredWidth = Width; MeasuredHeight = Height; }

        public void Layout(int l, int t, int r, int b)
        {
            int oldw = MeasuredWidth, oldh = MeasuredHeight;
            // Layout overwrites LayoutParameters with a fixed size here; Android's layout leaves
            // the view's layout params untouched.
            LayoutParameters = new ViewGroup.LayoutParams(r - l, b - t);
            Measure(0, 0);
            Top = t;
            if (oldw != r - l || oldh != b - t) OnSizeChanged(r - l, b - t, oldw, oldh);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }

        sealed class ColorDrawableRef : Drawable { public ColorDrawableRef(string name) { ResourceName = name; } }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action) { Action = action; }
        public MotionEventActions Action { get; }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public int IndexOfChild(View child) => _children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);
        public void AddView(View child, LayoutParams parameters) { child.LayoutParameters = parameters; AddView(child, -1); }
        public virtual void AddView(View child, int index)
        {
            // Android reports this case with an IllegalStateException, not an
            // InvalidOperationException.
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // Any index outside 0 to ChildCount appends here; Android appends only for -1 and
            // throws for an index past the end.
            if (index < 0 || index > _children.Count) _children.Add(child); else _children.Insert(index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View child) { if (_children.Remove(child)) child.Parent = null; }
        public virtual void RemoveAllViews() { foreach (var c in _children) c.Parent = null; _children.Clear(); }

        internal IReadOnlyList<View> Children => _children;

        internal override View Find(Func<View, bool> match)
        {
            if (match(this)) return this;
            foreach (var child in _children.ToList())
            {
                var found = child.Find(match);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> _listeners = new List<IOnGlobalLayoutListener>();
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => _listeners.Add(listener);
        /// <summary>The host calls this after each layout pass it plays.</summary>
        public void DispatchOnGlobalLayout() { foreach (var l in _listeners.ToList()) l.OnGlobalLayout(); }

        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject
        {
            void OnGlobalLayout();
        }
    }
}
