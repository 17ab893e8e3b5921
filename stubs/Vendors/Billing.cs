// Plain stand-in for Google Play billing (in-app purchases as the Store makes them): the buy intent
// opens the Play Store's purchase screen, whose Buy answers the caller's activity with the purchase
// data Google Play sends (orderId, productId, purchaseState, purchaseToken). No money moves on this
// machine: a purchase is unpaid (purchaseState 1) unless a test's own call to PayNextPurchase pays it.
using System;
using Android.Content;
using Android.OS;

namespace Android.Vending.Billing
{
    public static class PlayBilling
    {
        public const string PurchaseData = "INAPP_PURCHASE_DATA";
        public const string DataSignature = "INAPP_DATA_SIGNATURE";

        static bool _payNext;

        /// <summary>Tests only: the next purchase is paid (purchaseState 0).</summary>
        public static void PayNextPurchase() => _payNext = true;

        public static Intent GetBuyIntent(Context context, string productId) =>
            new Intent(context, typeof(PlayStorePurchaseActivity)).PutExtra("productId", productId);

        internal static bool TakePayment() { var paid = _payNext; _payNext = false; return paid; }
    }

    /// <summary>The Play Store's purchase screen; back leaves it without an answer.</summary>
    public class PlayStorePurchaseActivity : AndroidHost.BuiltInActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.Title = "Google Play";
            var productId = Intent.GetStringExtra("productId");
            Line("Buy " + productId);
            Action("Buy", () => {
                var paid = PlayBilling.TakePayment();
                var token = Guid.NewGuid().ToString("N");
                var purchase = "{\"orderId\":\"GPA." + token + "\",\"productId\":\"" + productId + "\",\"purchaseState\":" + (paid ? 0 : 1) + ",\"purchaseToken\":\"" + token + "\"}";
                Done("[play store] " + productId + (paid ? " paid" : " not paid"),
                    new Intent().PutExtra(PlayBilling.PurchaseData, purchase).PutExtra(PlayBilling.DataSignature, ""));
            });
        }
    }
}
