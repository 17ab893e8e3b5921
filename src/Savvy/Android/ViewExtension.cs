using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Savvy.Android
{
	public static class ViewExtension
	{
		/// <summary>
		/// Resolves the string resource, then uses the text overload and discards its result.
		/// </summary>
		public static void SetTooltip(this View view, int textId, C3Tooltip.Positions position = C3Tooltip.Positions.Auto)
		{
			var text = view.Context.Resources.GetString (textId);
			view.SetTooltip (text, position);
		}

		/// <summary>
		/// Returns false only when the activity already has a tooltip for this view. It still
		/// returns true even if Show fails, but in that case the tooltip is not registered.
		/// </summary>
		public static bool SetTooltip(this View view, string text, C3Tooltip.Positions position = C3Tooltip.Positions.Auto)
		{
			var context = view.Context;
			var activity = (context as C3Activity);
			if (activity != null && activity.GetTooltip (view) != null) {
				return false;
			}
			var tooltip = new C3Tooltip (context, text, position);
			var listener = (context as C3Tooltip.IListener);
			if (listener != null) {
				tooltip.SetListener (listener);
			}
			bool showed = tooltip.Show (view);
			if (showed && activity != null) {
				activity.AddTooltip (view, tooltip);
			}
			return true;
		}
	}
}

namespace Savvy.Android
{
	public static class ViewGroupExtension
	{
		/// <summary>
		/// Runs the handler as soon as the sub-view with the id is touched (not when released).
		/// </summary>
		public static void AddTouchDownHandler(this View rootView, int id, System.EventHandler handler)
		{
			var view = rootView.FindViewById (id);
			view.Touch += (sender, e) => {
				if (e.Event.Action == MotionEventActions.Down) {
					handler (view, System.EventArgs.Empty);
				}
			};
		}

		public static void AddTouchDownHandler(this View rootView, int id, System.Action action)
		{
			rootView.AddTouchDownHandler (id, (sender, e) => action ());
		}

		/// <summary>
		/// Hides the sub-view with the id and frees its space.
		/// </summary>
		public static void HideSubView(this View rootView, int id)
		{
			rootView.FindViewById (id).Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Shows the sub-view with the id again; animated fades it in where views animate.
		/// </summary>
		public static void ShowSubView(this View rootView, int id, bool animated)
		{
			var view = rootView.FindViewById (id);
			view.Visibility = ViewStates.Visible;
			if (animated) {
				view.Alpha = 1f;
			}
		}
	}
}
