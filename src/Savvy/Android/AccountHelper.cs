using System;
using System.Threading.Tasks;

using Android.Widget;
using GenesisShared;

namespace Savvy.Android
{
	public static class AccountHelper
	{
		/// <summary>
		/// forceLoad is passed through to StateHub. By default a cached user may be used. When the
		/// account cannot be read (no user comes back), the view is left as it is.
		/// </summary>
		public static async Task LoadAndShowBalanceAsync(TextView view, bool forceLoad = false)
		{
			var user = await StateHub.Instance.GetUserInfoAsync(forceLoad);
			if (user != null)
				AccountHelper.ShowBalance(view, user);
			
		}
		
		private static void ShowBalance(TextView view, C3User user)
		{
			// Balance is stored in ten-thousandths of a unit. For example, 12345 shows as 1.2345
			// before the template formats it.
			var value = user.Balance / 10000f;
			view.Text = String.Format(view.Context.GetString(Resource.String.balance_template), value);
		}
		
	}
}
