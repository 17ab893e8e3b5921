/*
 * A keypad screen built on the UIKit-style controller layer. SetupView binds touch-down handlers
 * for twelve keys and a close button, and each key press appends its character to the number
 * display. When a call is attached, the key is also sent as a DTMF tone through EventHub.
 * ViewDidLoad clears the display.
 */
using System;

using MonoTouch.UIKit;
using GenesisShared;
using MonoTouch.Foundation;
using GenesisApp;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;


namespace Savvy.Android {
	public class KeypadVC : UIViewController
	{
		public const string SEGUE = "Keypad";

		public C3CallState Call {
			get;
			set;
		}
		#region Component Lifecycle

		public KeypadVC () : base()
		{
		}
		public KeypadVC (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
		public KeypadVC (IntPtr handle) : base(handle)
		{
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			this.UseTransparentNavBar();

			this.AddFrostedBackdrop(null);

			AdjustLayoutForScreenHeight ();

			//Reset Number Display
			NumberField.Text = String.Empty;
		}

		public override int GetLayoutIdentifier ()
		{
			return Resource.Layout.KeypadVC;
		}

		public override void SetupView (global::Android.Views.ViewGroup rootView)
		{
			base.SetupView (rootView);

			int[] keyIds = new int[] {
				Resource.Id.keypad0,
				Resource.Id.keypad1,
				Resource.Id.keypad2,
				Resource.Id.keypad3,
				Resource.Id.keypad4,
				Resource.Id.keypad5,
				Resource.Id.keypad6,
				Resource.Id.keypad7,
				Resource.Id.keypad8,
				Resource.Id.keypad9,
				Resource.Id.keypadStar,
				Resource.Id.keypadPound
			};
			foreach (int keyId in keyIds)
				rootView.AddTouchDownHandler (keyId, OnNumberKeyPressed);

			// Close ignores its sender, so null is passed.
			rootView.AddTouchDownHandler (Resource.Id.closeButton, () => Close (null));
		}
		#endregion

		#region Outlets and Actions
		[Outlet]
		private UILabel NumberField {
			get;
			set;
		}

		[Outlet]
		private NSLayoutConstraint VSpaceNavBarToNumberArea {
			get;
			set;
		}

		[Outlet]
		private NSLayoutConstraint VSpaceNumbersToEdge {
			get;
			set;
		}

		[Action("Close:")]
		private void Close (NSObject sender) {
			DismissViewController (true, null);
		}

		/// <summary>
		/// The button's Tag holds the key's character code. Digits map to their own value, '*' to
		/// 10 and '#' to 11. For example, a Tag of 55 is '7', and '7' - '0' gives 7. The display is
		/// updated even when no call is attached.
		/// </summary>
		[Action("NumberKeyPressed:")]
		private void NumberKeyPressed (NSObject sender) {
			UIButton button = (UIButton)sender;
			char letter = (char)button.Tag;

			NumberField.Text += letter;

			if (Call != null) {
				int number;
				if (letter == '*')
					number = 10;
				else if (letter == '#')
					number = 11;
				else
					number = letter - '0';
				EventHub.Instance.SendDTMF(Call, number);
			}
		}

		/// <summary>
		/// Adapts the Android touch event to the NSObject-based action by wrapping the touched
		/// view.
		/// </summary>
		private void OnNumberKeyPressed (object sender, EventArgs evt) {
			NumberKeyPressed (WrapNativeWidget (sender as global::Android.Views.View));
		}

		private void AdjustLayoutForScreenHeight() {
		}

		#endregion
	}
}
