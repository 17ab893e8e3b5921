// TEMP skeleton (step 6 replaces it)
using System;
using System.Threading.Tasks;
namespace Savvy.Shared
{
	public class Store
	{
		public event Action OnTransactionSucceeded;
		public event Action OnTransactionFailed;
		public string[] ProductTitles { get { return null; } }
		public void Connect(global::Android.App.Activity activity) { }
		public void Disconnect() { }
		public void PurchaseProduct(int index) { throw new NotImplementedException(); }
		public void HandlePurchaseResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data) { throw new NotImplementedException(); }
		public async Task<int?> LookUpRateAsync(string number) { try { return await new GenesisShared.MagellanAPI().RateSearchAsync(number, "USD"); } catch (Exception) { return null; } }
	}
}
