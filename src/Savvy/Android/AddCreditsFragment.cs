/*
 * Builds the add-credits list. It adds an invite cell that opens InviteActivity, then one tappable
 * cell for each product title the store has. Tapping a cell asks the host activity to purchase the
 * product at that cell's index. The balance text is filled in again each time the fragment
 * resumes.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using GenesisShared;

namespace Savvy.Android
{
	public class AddCreditsFragment : Fragment
	{
		private TextView _balanceValue;
		
		public AddCreditsFragment () : base()
		{
		}
		public AddCreditsFragment (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
		
		public override View OnCreateView (global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			
			var view = inflater.Inflate(Resource.Layout.AddCreditsFragment, container, false);
			_balanceValue = view.FindViewById<TextView> (Resource.Id.balance_value);

			var inviteCell = view.FindViewById<TextView>(Resource.Id.inviteFirendCell);
			inviteCell.Click += delegate {
				Intent intent = new Intent (this.Activity, typeof(InviteActivity));
				StartActivity (intent);
			};

			var groupHolder = view.FindViewById<ViewGroup>(Resource.Id.add_balance_cells_group_holder);
			var titles = StateHub.Instance.Store.ProductTitles;
			// If the store has no product titles yet, no purchase cells are added and only the
			// invite cell is shown.
			if (titles != null) {
				for (int i = 0, ei = titles.Length; i < ei; i++) {
					var cell = this.Activity.LayoutInflater.Inflate (Resource.Layout.AddCreditsCell, groupHolder, false);
					var addBalanceText = cell.FindViewById<TextView> (Resource.Id.addBalanceText);
					addBalanceText.Text = titles [i];
					// The loop index is kept in the view's Tag, so the shared click handler can
					// recover which product was tapped. For example, the third title carries Tag 2
					// and so purchases product 2.
					addBalanceText.Tag = i;
					addBalanceText.Click += delegate(object sender, EventArgs e) {
						this.Activity.PurchaseProduct((int)((TextView)sender).Tag);
					};
					groupHolder.AddView(cell);
				}
			}
			
			return view;
		}
		
		public override async void OnResume()
		{
			base.OnResume();
			
			// Runs on every resume, so the balance is refreshed after a purchase or after coming
			// back from another screen. If no user comes back, the text stays as it was.
			await AccountHelper.LoadAndShowBalanceAsync (_balanceValue);
		}
		
		static NLog.Logger logger = NLog.LogManager.GetLogger ("AddCreditsFragment");
	}
}
