/*
 * Provides iOS-style UIKit and Foundation type names backed by Android widgets. Each UIView
 * wrapper holds the native View it was built from and forwards tag, visibility and enabled state
 * to it. UIButton relays the native Click to both of its own events. OutletAttribute only marks
 * properties, which UIViewController in Savvy.Android fills by reflection from the inflated
 * layout. Many of the types are empty and only give the names something to resolve to.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace MonoTouch.Foundation
{
	public class NSObject
	{
	}

	/// <summary>
	/// Being a MemoryStream, an NSData is a seekable in-memory byte stream.
	/// </summary>
	public class NSData : MemoryStream
	{
	}

	/// <summary>
	/// An NSError here is just string keys mapped to string values.
	/// </summary>
	public class NSError : Dictionary<string, string>
	{
	}

	/// <summary>
	/// Marks a property that UIViewController.ConnectWidgetsToOutlets fills from the view whose
	/// tag is the property's name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OutletAttribute : Attribute
	{
	}

	/// <summary>
	/// Names the iPhone action a handler stands for; on Android the handlers are joined in SetupView.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ActionAttribute : Attribute
	{
		public ActionAttribute(string selector)
		{
			Selector = selector;
		}

		public string Selector { get; private set; }
	}
}

namespace MonoTouch.UIKit
{
	public class UIView : MonoTouch.Foundation.NSObject
	{
		public UIView(Android.Views.View nativeView)
		{
			this.View = nativeView;
		}

		public Android.Views.View View { get; private set; }

		/// <summary>
		/// Parses the native tag's text as an integer; a tag of "12" gives 12, while a missing tag
		/// or one such as "title" throws inside and yields 0.
		/// </summary>
		public int Tag
		{
			get
			{
				int result = 0;
				try { result = Convert.ToInt32 (View.Tag.ToString ()); } catch (Exception) {}
				return result;
			}
		}

		public bool Hidden
		{
			// Only Invisible counts as hidden, so a view made Gone by RemoveFromSuperview reads as
			// not hidden.
			get { return View.Visibility == ViewStates.Invisible; }
			// Invisible keeps the view's space in the layout, unlike Gone.
			set { View.Visibility = value ? ViewStates.Invisible : ViewStates.Visible; }
		}

		public void RemoveFromSuperview()
		{
			View.Visibility = ViewStates.Gone;
		}
	}

	public class UIColor
	{
		public UIColor(Android.Graphics.Color clr)
		{
			this.Color = clr;
		}

		public Android.Graphics.Color Color { get; private set; }
		/// <summary>
		/// Each read builds a new UIColor around the Android white color.
		/// </summary>
		public static UIColor White { get { return new UIColor(Android.Graphics.Color.White); } }
	}

	public class UIControl : UIView
	{
		public UIControl(Android.Views.View nativeView): base(nativeView)
		{
		}
	}

	public class NSLayoutConstraint
	{
		public float Constant { get; set; }
	}

	public class UIBarButtonItem
	{
	}

	public class UIImage : Android.Graphics.Drawables.BitmapDrawable 
	{
		public UIImage(Stream stream): base(stream)
		{
		}

		public UIImage(Android.Content.Res.Resources res, string filepath): base(res, filepath)
		{
		}
		public UIImage(Android.Graphics.Bitmap bitmap) : base(bitmap)
		{
		}
	}

	public class UIImageView : UIView
	{
		public UIImageView(Android.Widget.ImageView iv) : base(iv)
		{
		}
	}

	public class UIButton : UIControl
	{
		public UIButton(Android.Widget.Button btn): base(btn)
		{
			_button = btn;
			// One native click raises Click first, then TouchUpInside.
			btn.Click += (object sender, EventArgs e) => 
				{
					if (Click != null)
						Click (sender, e);
					if (TouchUpInside != null)
						TouchUpInside(sender, e);
				};
		}

		public UIButton(Android.Widget.ImageButton btn): base(btn)
		{
			_imageButton = btn;
			btn.Click += (object sender, EventArgs e) => 
				{
					if (Click != null)
						Click (sender, e);
					if (TouchUpInside != null)
						TouchUpInside(sender, e);
				};
		}

		public bool Enabled 
		{ 
			get
			{ 
				return View.Enabled;
			}

			set
			{
				View.Enabled = value;
				View.Clickable = value;
				// Without the fade below, older Android versions only change the enabled and
				// clickable flags.
				if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
				{
					if (View is ImageView)
					{
						((ImageView)View).ImageAlpha = !value ? (int)(0.25 * 255) : 255;
					}
				}
			}
		}

		/// <summary>
		/// Only one of these two fields is set, depending on which constructor built the button.
		/// </summary>
		Android.Widget.Button _button;
		Android.Widget.ImageButton _imageButton;

		/// <summary>
		/// The state argument is ignored; the text is set on the widget from the Button
		/// constructor.
		/// </summary>
		public void SetTitle(string title, UIControlState state)
		{
			_button.SetText (title, Android.Widget.TextView.BufferType.Normal);
		}

		public event EventHandler Click;
		public event EventHandler TouchUpInside;

		public void SetImageWithFile(string filename)
		{
			Android.Content.Context context = Android.App.Application.Context;
			// Dashes become underscores before the lookup, so "icon-call" is looked up as the
			// drawable "icon_call" in the app's package.
			var newfilename = filename.Replace ('-', '_');
			int id = context.Resources.GetIdentifier (newfilename, "drawable", context.PackageName);
			_imageButton.SetImageResource (id);
		}

		public void RoundCornerBorder(UIColor background)
		{
		}
	}

	class UIEvent
	{
	}

	/// <summary>
	/// The nonzero values are distinct powers of two, so states can be combined as bits.
	/// </summary>
	public enum UIControlState
	{
		Normal = 0,
		Highlighted = 1,
		Disabled = 2,
		Selected = 4
	}

	public enum UIGestureRecognizerState
	{
		Possible,
		Began,
		Changed,
		Ended,
		Cancelled,
		Failed
	}

	class UILabel : UIControl
	{
		public UILabel(Android.Widget.TextView tv): base(tv)
		{
			TextView = tv;
		}

		public Android.Widget.TextView TextView { get; private set; }
		public string Text { get { return TextView.Text; } set { TextView.Text = value; } }
	}

	class UILongPressGestureRecognizer
	{
		public UIGestureRecognizerState State {get; set;}
	}
}
