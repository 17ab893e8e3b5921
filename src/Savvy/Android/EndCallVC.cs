/*
 * Builds the screen shown after a call ends, with the contact or caller, the call's cause and its
 * duration. ViewDidLoad reads Call and decides which buttons stay: invite, add contact, call again
 * or add credits. Taps go through InviteOrAddContact or Close. The invite and contact-editor
 * screens return through GoToCallRatingOrClose, which also closes this screen. While the screen is
 * visible, a reconnect event from the call service sends the user back to the main activity.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using LinearLayout = Android.Widget.LinearLayout;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using GenesisShared;

namespace Savvy.Android
{
	public class EndCallVC : UIViewController
	{
		public const string SEGUE = "EndCall";

		private PhoneNumbers.PhoneNumberUtil _phoneNumberUtil;
		/// <summary>
		/// Passed to the invite screen, and reset to NoPref before each invite segue.
		/// </summary>
		private InviteMethod _inviteMethod;

		public EndCallVC ()
		{
		}

		public EndCallVC (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public EndCallVC (IntPtr handle) : base (handle)
		{
			_phoneNumberUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();
		}

		/// <summary>
		/// Must be set before ViewDidLoad runs, since both ViewDidLoad and InviteOrAddContact read
		/// it without a null check.
		/// </summary>
		public GenesisShared.C3CallState Call { get; set; }

		/// <summary>
		/// When null, Close dismisses the screen instead of unwinding to a named target.
		/// </summary>
		public string UnwindTarget { get; set; }

		public bool NeedCallRating { get; set; }

		public string PhoneType { get; set; }

		public string Number { get; set; }

		public int? Rate { get; set; }

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			UseTransparentNavBar ();
			PurchaseHelper.PrepareButton (AddCreditsButton);

			AddOrInviteButton.RoundCornerBorder (UIColor.White);

			NavigationItem.HidesBackButton = true;

			if (Call.Contact != null) {
				AddFrostedBackdrop (Call.Contact.GetAvatarOriginal ());
				AvatarView.SetData (Call.Contact);
				NameNumberLabel.Text = Call.Contact.GetName ();

				// A null IsSavvyUser counts as not a Savvy user, so a contact of unknown status
				// still gets the invite button.
				if (!Call.Contact.IsSavvyUser.HasValue || !Call.Contact.IsSavvyUser.Value) {
					SavvyImgView.RemoveFromSuperview ();
					AddOrInviteButton.SetTitle (StringExtension.T ("Invite to get credits", "InviteToGetCredits"), UIControlState.Normal);
				} else {
					AddOrInviteButton.RemoveFromSuperview ();
				}
			} else {
				AddFrostedBackdrop (null);
				AvatarView.UseDefaultAvatar ();
				AvatarView.Alpha = 0.5f;
				// With no contact, the Savvy badge shows only for A2A calls.
				SavvyImgView.Hidden = !Call.IsA2A;

				NameNumberLabel.Text = Call.Title;
				// DisplayNumber is preferred, and PhoneNumber is used only when it is empty. If
				// both are empty there is nothing to save, so the add-contact button is removed.
				var rawNumber = !string.IsNullOrEmpty (Call.DisplayNumber) ? Call.DisplayNumber : Call.PhoneNumber;
				if (!string.IsNullOrEmpty (rawNumber)) {
					AddOrInviteButton.SetTitle (StringExtension.T ("Add a new contact", "AddAnewContact"), UIControlState.Normal);
				} else {
					AddOrInviteButton.RemoveFromSuperview ();
				}
			}

			if (!Call.Warning) {
				WarningIcon.RemoveFromSuperview ();
			}

			CallStatusLabel.Text = Call.Cause;
			DurationLabel.Text = Call.Duration.ToCompactString ();

			// The credits button stays only when the native cause is exactly "Low Balance". Its
			// purchase callbacks do nothing.
			if (Call.NativeCause != "Low Balance") {
				AddCreditsButton.RemoveFromSuperview ();
			} else {
				AddCreditsButton.TouchUpInside += (object sender, EventArgs e) => {
					MakePurchase (() => { }, () => { });
				};
			}

			// Runs after the contact branches, so for a retryable outbound call these titles
			// replace the invite or add-contact title set above.
			if (Call.Outbound && Call.TryAgain) {
				AddOrInviteButton.SetTitle (StringExtension.T ("Call Again", "CallAgain"), UIControlState.Normal);
				DismissButton.SetTitle (StringExtension.T ("Try Later", "TryLater"), UIControlState.Normal);
			}
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			// Paired with the removal in ViewWillDisappear, so the shared call service stops
			// calling this controller once it leaves the screen.
			StateHub.Instance.CallService.Reconnecting += Reconnecting;
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
			StateHub.Instance.CallService.Reconnecting -= Reconnecting;
		}

		public override void PrepareForSegue (UIStoryboardSegue segue, NSObject sender)
		{
			PrepareForSegueWithData (segue, sender);
		}

		[Action("InviteOrAddContact:")]
		private async void InviteOrAddContact (NSObject sender)
		{
			// Checked first so it matches the "Call Again" title. It finishes this activity and
			// starts a new call with the same number, rate, contact and blob.
			if (Call.Outbound && Call.TryAgain) {
				Activity.Finish ();
				CallService.StartCalling (Activity, Call.PhoneNumber, null, Call.ParsedNumber, Call.Rate, Call.Contact, PhoneType, Call.IsA2A, Call.Blob);
				return;
			}

			if (Call.Contact != null) {
				if (!Call.Contact.IsSavvyUser.HasValue || !Call.Contact.IsSavvyUser.Value) {
					try {
						_inviteMethod = InviteMethod.NoPref;
						PerformSegueWithData ("Invite", new Dictionary<string, object>
							{
								{ "Contacts", new List<GenesisAndroid.C3Contact> {  Call.Contact } },
								{ "Backdrop", CaptureScreenAsView () },
								{ "Method", _inviteMethod }
							},
							new Dictionary<string, EventHandler>
							{
								{ "OnClose", GoToCallRatingOrClose }
							},
							false);
					} catch (TaskCanceledException) {
						GoToCallRatingOrClose (null, null);
					}
					return;
				}
			} 

			if (Call.Contact == null) {
				var rawNumber = !string.IsNullOrEmpty (Call.DisplayNumber) ? Call.DisplayNumber : Call.PhoneNumber;
				var name = Call.Title;
				// Any title containing the localized "Unknown" is cleared, so the editor opens
				// without that placeholder as the name.
				if (name.Contains (StringExtension.T ("Unknown", "Unknown"))) {
					name = string.Empty;
				}
				// With no number this tap does nothing, which matches ViewDidLoad removing the
				// button in that case.
				if (!string.IsNullOrEmpty (rawNumber)) {
					PerformSegueWithData ("ContactEdit", new Dictionary<string, object>
						{
							{ "ContactName", name },
							{ "PhoneNumber", rawNumber }
						},
						new Dictionary<string, EventHandler>
						{
							{ "OnClose", GoToCallRatingOrClose }
						},
						false);
				}
			}
		}

		[Action("SkipInviteOrAdd:")]
		private void SkipInviteOrAdd (NSObject sender)
		{
			Close ();
		}

		/// <summary>
		/// There is no rating screen, so after the invite or the contacts editor the screen closes.
		/// </summary>
		private void GoToCallRatingOrClose (object sender, EventArgs args)
		{
			Close ();
		}

		private void Close ()
		{
			if (UnwindTarget != null) {
				UnwindViewController (UnwindTarget);
			} else {
				DismissViewController (true, null);
			}
		}

		private void Reconnecting ()
		{
			// SingleTop with ClearTop brings the existing main activity forward and clears the
			// activities above it. This one is then finished.
			var intent = new Intent (Activity, typeof(SavvyMainActivity));
			intent.AddFlags (ActivityFlags.SingleTop);
			intent.AddFlags (ActivityFlags.ClearTop);
			StartActivity (intent);
			Activity.Finish ();
		}

		#region UI bindings

		[Outlet]
		AvatarView AvatarView { get; set; }

		[Outlet]
		UIImageView WarningIcon { get; set; }

		[Outlet]
		UILabel CallStatusLabel { get; set; }

		[Outlet]
		UILabel DurationLabel { get; set; }

		[Outlet]
		UILabel NameNumberLabel { get; set; }

		[Outlet]
		UIImageView SavvyImgView { get; set; }

		[Outlet]
		UIButton AddCreditsButton { get; set; }

		[Outlet]
		UIButton AddOrInviteButton { get; set; }

		[Outlet]
		UIButton DismissButton { get; set; }

		#endregion

		#region Android specific

		public override int GetLayoutIdentifier ()
		{
			return 2130903090;
		}

		public override void SetupView (ViewGroup rootView)
		{
			base.SetupView (rootView);
			// On Android the buttons are wired here. The first button calls InviteOrAddContact
			// with a null sender, and the dismiss button goes straight to Close.
			AddOrInviteButton.Click += (object sender, EventArgs e) => {
				InviteOrAddContact(null);
			};
			DismissButton.Click += (object sender, EventArgs e) => {
				Close();
			};
		}

		#endregion
	}
}
