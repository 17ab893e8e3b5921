/*
 * Shows dialog fragments on an activity for picking from a list, confirming an action, showing a
 * message and buying a product, and forwards purchase requests and activity results to the shared
 * store. MakePurchase subscribes the caller's callbacks to the store's transaction events and then
 * opens PurchaseFragment. Tapping a product there calls PurchaseProduct with the tapped position.
 * HandlePurchaseResult passes a returned activity result on to the same store.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using GenesisShared;

namespace Savvy.Android
{
    public static class ActivityExtension
    {
        public static void SelectFromList(this Activity activity, string title, string[] items, Action<int> onSelectItem)
        {
            var dialog = new SimpleListDialog(title, items, onSelectItem);
            // The fragment tag is the simple name of the activity's Java class, so every dialog
            // opened from one activity shares that tag.
            dialog.Show(activity.FragmentManager, activity.Class.SimpleName);
        }

        public static void ConfirmAction(this Activity activity, string title, string message, Action action = null, string actionButtonText = null, string nonActionButtonText = null)
        {
            var dialog = new ConfirmActionDialog(title, message, action, actionButtonText, nonActionButtonText);
            // With Cancelable off, Back and taps outside do not close the dialog, so only its
            // buttons do. With no nonActionButtonText there is only the positive button.
            dialog.Cancelable = false;
            dialog.Show(activity.FragmentManager, activity.Class.SimpleName);
        }

        public static void ShowMessage(this Activity activity, string title, string message, Action action = null, string buttonText = null)
        {
            // No negative label is passed, so the dialog has one button, labelled with buttonText
            // or the platform's OK string.
            var dialog = new ConfirmActionDialog(title, message, action, buttonText);
            dialog.Cancelable = false;
            dialog.Show(activity.FragmentManager, activity.Class.SimpleName);
        }

        public static void MakePurchase(this Activity activity, Action onPurchaseSuccessed, Action onPurchaseFailed)
        {
            if (onPurchaseSuccessed != null)
            {
                // Removing the handler before adding it keeps a handler passed again on a later
                // call from being subscribed twice. Nothing here unsubscribes it when the dialog
                // closes.
                StateHub.Instance.Store.OnTransactionSucceeded -= onPurchaseSuccessed;
                StateHub.Instance.Store.OnTransactionSucceeded += onPurchaseSuccessed;
            }

            if (onPurchaseFailed != null)
            {
                StateHub.Instance.Store.OnTransactionFailed -= onPurchaseFailed;
                StateHub.Instance.Store.OnTransactionFailed += onPurchaseFailed;
            }

            var dialog = new PurchaseFragment();
            dialog.Show(activity.FragmentManager, "PurchaseFragment");
        }

        public static void PurchaseProduct(this Activity activity, int productIndex)
        {
            // The purchase goes ahead only while XmppConnected reports true. Otherwise a
            // one-button message is shown and the store is not called.
            if (EventHub.Instance.XmppConnected())
            {
                StateHub.Instance.Store.PurchaseProduct(productIndex);
            }
            else
            {
                activity.ShowMessage(activity.GetString(Resource.String.Purchase_Failed),
                    activity.GetString(Resource.String.You_are_not_connected_to_our_servers));
            }
        }

        public static void HandlePurchaseResult(this Activity activity, int requestCode, Result resultCode, Intent data)
        {
            StateHub.Instance.Store.HandlePurchaseResult(requestCode, resultCode, data);
        }

        public static void SetupActionBar(this Activity activity, int? titleId = null, bool homeAsUp = true)
        {
            // A null titleId sets the title to an empty string instead of leaving the previous
            // title.
            activity.ActionBar.Title = titleId != null
              ? activity.GetString(titleId.Value)
              : string.Empty;
            activity.ActionBar.SetDisplayHomeAsUpEnabled(homeAsUp);
            activity.ActionBar.SetIcon(Resource.Drawable.Icon);
            activity.ActionBar.SetDisplayShowHomeEnabled(true);
            // The logo follows homeAsUp: the back-style Icon when up navigation is on, and the
            // no-back logo when it is off.
            activity.ActionBar.SetLogo(homeAsUp ? Resource.Drawable.Icon : Resource.Drawable.icon_logo_action_bar_no_back);
        }
    }
}
