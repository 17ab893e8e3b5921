/*
 * Lists the store's product titles in a dialog. Tapping an entry calls PurchaseProduct on the host
 * activity, and Cancel only dismisses.
 */
using Android.App;
using Android.Content;
using Android.OS;
using GenesisShared;

namespace Savvy.Android
{
    public class PurchaseFragment : DialogFragment
    {
        #region Implementation of DialogFragment

        public PurchaseFragment()
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);
            // The tapped row's position in ProductTitles is used directly as the store's product
            // index, so tapping the first title buys product 0.
            builder.SetTitle(Resource.String.Make_purchase)
                .SetItems(StateHub.Instance.Store.ProductTitles, (sender, args) => Activity.PurchaseProduct(args.Which))
                .SetNegativeButton(global::Android.Resource.String.Cancel, (sender, args) => Dismiss());
            return builder.Create();
        }
        #endregion
    }
}
