using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Savvy.Android
{
	/// <summary>
	/// A hint shown beside a view (on top of the screen) until it is tapped; the listener hears
	/// when it shows and when it goes.
	/// </summary>
	public class C3Tooltip : Java.Lang.Object
	{
		public enum Positions
		{
			Auto,
			Above,
			Below,
			InsideLeft,
			InsideRight
		}

		public interface IListener
		{
			void OnShow();

			void OnDismiss(C3Tooltip dismissedTooltip);
		}

		private readonly Context _context;
		private IListener _listener;
		private TextView _bubble;

		public C3Tooltip(Context context, string text, Positions position = Positions.Auto)
		{
			_context = context;
			Text = text;
			Position = position;
		}

		public string Text { get; private set; }

		public Positions Position { get; private set; }

		public View AnchorView { get; private set; }

		public void SetListener(IListener listener)
		{
			_listener = listener;
		}

		/// <summary>
		/// False when the view is not on a shown screen.
		/// </summary>
		public bool Show(View anchor)
		{
			var root = anchor.RootView as ViewGroup;
			if (root == null || root == anchor || anchor.Visibility != ViewStates.Visible) {
				return false;
			}
			AnchorView = anchor;
			_bubble = new TextView (_context) { Text = Text, Tag = "tooltip" };
			_bubble.Click += (sender, e) => Dismiss ();
			root.AddView (_bubble);
			if (_listener != null) {
				_listener.OnShow ();
			}
			return true;
		}

		public void Dismiss()
		{
			if (_bubble == null) {
				return;
			}
			var parent = _bubble.Parent as ViewGroup;
			if (parent != null) {
				parent.RemoveView (_bubble);
			}
			_bubble = null;
			if (_listener != null) {
				_listener.OnDismiss (this);
			}
		}
	}
}
