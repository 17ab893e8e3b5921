/*
 * Shows a titled list of strings and passes the tapped row's zero-based position to the callback
 * given at construction. Cancel only dismisses.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Savvy.Android
{
    public class SimpleListDialog : DialogFragment
    {
        private readonly string _title;
        private readonly string[] _items;
        private readonly Action<int> _onSelectItem;

        public SimpleListDialog(string title, string[] items, Action<int> onSelectItem)
        {
            _title = title;
            _items = items;
            _onSelectItem = onSelectItem;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Activity);
            // The callback is called without a null check. For example, tapping the third item
            // calls onSelectItem(2).
            builder.SetTitle(_title)
                .SetItems(_items, (sender, args) => _onSelectItem(args.Which))
                .SetNegativeButton(global::Android.Resource.String.Cancel, (sender, args) => Dismiss());
            return builder.Create();
        }
    }
}
