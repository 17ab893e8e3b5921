/*
 * Holds the SelectCountry segue name, a button-preparation hook with an empty body, and an invite
 * helper that always returns InviteMethod.NoPref without consulting the controller.
 */
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using GenesisShared;
using GenesisShared.Model;
using Savvy.Shared;
using NLog;
using Android.Graphics.Drawables;
using Android.Views;
using Android.App;

namespace Savvy.Android
{
	class SelectCountryVC
	{
		public const string SEGUE = "SelectCountry";
	}

	internal class PurchaseHelper
	{
		public static void PrepareButton(UIButton button)
		{

		}
	}

	class InviteVC 
	{
		public const string SEGUE = "Invite";

		public static InviteMethod SelectInviteMethodAsync(UIViewController controller)
		{
			return InviteMethod.NoPref;
		}
	}
}
