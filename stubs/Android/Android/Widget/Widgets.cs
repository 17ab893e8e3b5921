// Stand-in for Android.Widget's plain widgets and layouts: they keep their state (text, checked,
// image) and raise their events; drawing is not done.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = string.Empty;
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public enum BufferType { Normal, Spannable, Editable }

        public virtual string Text
        {
            get => _text;
            set
            {
                var before = _text;
                _text = value ?? string.Empty;
                // TextChanged fires only when the text really changes; Android's text watchers are
                // told about every setText, even for the same text.
                if (before != _text) TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(_text, 0, before.Length, _text.Length));
            }
        }
        public string Hint { get; set; }
        public Color TextColor { get; private set; }
        public GravityFlags Gravity { get; set; }
        public Android.Text.InputTypes InputType { get; set; }
        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(int resId) => Text = Context.Resources.GetString(resId);
        public void SetTextColor(Color color) => TextColor = color;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        /// <summary>
        /// SetSelection does nothing here, unlike Android, which moves the cursor and throws for an
        /// index past the text.
        /// </summary>
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public interface ICheckable : Android.Runtime.IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public class CompoundButton : Button, ICheckable
    {
        bool _checked;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public void Toggle() => Checked = !Checked;
        /// <summary>
        /// This stub always returns true; Android's CompoundButton returns whatever the base
        /// performClick returns, which is false when no click listener is set.
        /// </summary>
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        /// <summary>What the view shows: a resource name, a bitmap, or a URI.</summary>
        public string ImageName { get; private set; }
        public Drawable Drawable { get; private set; }
        public int ImageAlpha { get; set; } = 255;
        public ScaleType Scale { get; private set; }

        public void SetImageResource(int resId)
        {
            // Drawable is left null after a resource is set; in Android it returns the loaded
            // drawable.
            ImageName = resId == 0 ? null : Context.Resources.GetResourceEntryName(resId);
            Drawable = null;
        }
        public void SetImageBitmap(Bitmap bitmap) { ImageName = bitmap == null ? null : "bitmap"; Drawable = bitmap == null ? null : new BitmapDrawable(bitmap); }
        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageName = drawable?.ResourceName ?? (drawable == null ? null : "drawable"); }
        public virtual void SetImageURI(Android.Net.Uri uri) { ImageName = uri?.ToString(); Drawable = null; }
        public void SetScaleType(ScaleType scaleType) => Scale = scaleType;

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string _name;
            ScaleType(string name) { _name = name; }
            public static readonly ScaleType Center = new ScaleType("CENTER");
            public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");
            public static readonly ScaleType FitXy = new ScaleType("FIT_XY");
            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;
        Toast(string text) { _text = text; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));
        /// <summary>
        /// Show only writes the text to the host's notes; no toast is displayed, and the duration
        /// is ignored.
        /// </summary>
        public void Show() => AndroidHost.Phone.Current.Note("[toast] " + _text);
    }

    public enum ToastLength { Short = 0, Long = 1 }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationEmailAddress = 32, TextVariationPersonName = 96 }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}

namespace Android.Webkit
{
    /// <summary>Records the page it is asked to load; rendering web pages is a browser's work.</summary>
    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Url { get; private set; }
        public void LoadUrl(string url) => Url = url;
    }
}
