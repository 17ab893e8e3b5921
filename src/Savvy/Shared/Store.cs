using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Vending.Billing;
using GenesisShared;
using GenesisShared.Model;
using Newtonsoft.Json.Linq;
using Savvy.Android;
using Resource = Savvy.Android.Resource;

namespace Savvy.Shared
{
	/// <summary>
	/// The credit store: the products the service sells (iap.products), bought through Google Play
	/// from the connected activity and credited once the service accepts the receipt
	/// (iap.validateReceipt).
	/// </summary>
	public class Store
	{
		/// <summary>
		/// The purchase screen answers the activity under this code; C3Activity hands the answer to
		/// HandlePurchaseResult.
		/// </summary>
		public const int PurchaseRequestCode = 1001;

		static NLog.Logger logger = NLog.LogManager.GetLogger ("Store");

		private Activity _activity;
		private List<C3Product> _products;

		public event Action OnTransactionSucceeded;
		public event Action OnTransactionFailed;

		/// <summary>
		/// Null until the products have come from the service.
		/// </summary>
		public string[] ProductTitles {
			get { return _products == null ? null : _products.Select (p => p.Title).ToArray (); }
		}

		/// <summary>
		/// Purchases start from the activity; the products are asked for until they have come.
		/// </summary>
		public void Connect(Activity activity)
		{
			_activity = activity;
			if (_products == null) {
				new MagellanAPI ().IapProductsAndroid (
					response => _products = (response ["Products"] as JArray).ToObject<List<C3Product>> (),
					(code, reason, message) => logger.Error ("iap.products: {0} {1}", code, reason));
			}
		}

		public void Disconnect()
		{
			_activity = null;
		}

		public void PurchaseProduct(int index)
		{
			_activity.StartActivityForResult (PlayBilling.GetBuyIntent (_activity, _products [index].ProductId), PurchaseRequestCode);
		}

		/// <summary>
		/// The purchase screen's answer: its receipt goes to the service, which credits only a paid
		/// purchase; the new balance comes back with the service's answer.
		/// </summary>
		public void HandlePurchaseResult(int requestCode, Result resultCode, Intent data)
		{
			var receipt = data.GetStringExtra (PlayBilling.PurchaseData);
			if (resultCode != Result.Ok || receipt == null) {
				TransactionFinished (null);
				return;
			}
			new MagellanAPI ().IapValidateReceiptAndroid (receipt, data.GetStringExtra (PlayBilling.DataSignature),
				response => TransactionFinished (Convert.ToInt32 (response ["Balance"])),
				(code, reason, message) => {
					logger.Info ("iap.validateReceipt: {0} {1}", code, reason);
					TransactionFinished (null);
				},
				() => new Handler (Looper.MainLooper).Post (() => TransactionFinished (null)));
		}

		private void TransactionFinished(int? balance)
		{
			if (balance.HasValue) {
				StateHub.Instance.CurrentUser.UpdateBalance (balance.Value);
			}
			if (_activity != null && balance.HasValue) {
				var amount = string.Format (_activity.GetString (Resource.String.balance_template), balance.Value / 10000f);
				_activity.ShowMessage (_activity.GetString (Resource.String.ProgressHUD_Tilte_OK),
					string.Format (_activity.GetString (Resource.String.purchase_succeeded), amount));
			} else if (_activity != null) {
				_activity.ShowMessage (_activity.GetString (Resource.String.Purchase_Failed),
					_activity.GetString (Resource.String.CannotMakePurchase));
			}
			var handler = balance.HasValue ? OnTransactionSucceeded : OnTransactionFailed;
			if (handler != null) {
				handler ();
			}
		}

		public async Task<int?> LookUpRateAsync(string number)
		{
			try {
				return await new MagellanAPI ().RateSearchAsync (number, "USD");
			} catch (Exception) {
				return null;
			}
		}
	}
}
