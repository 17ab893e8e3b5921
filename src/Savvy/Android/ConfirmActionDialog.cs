/*
 * Builds an alert dialog from a title, a message, an optional action and button labels, all taken
 * in its constructor. The positive button is always present and runs the action after dismissing.
 * A negative button is added only when its label is non-empty.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Savvy.Android
{
    public class ConfirmActionDialog : DialogFragment
    {
        string _title;
        string _message;
        Action _action;
        string _actionButtonText;
        string _nonActionButtonText;

        /// <summary>
        /// These values live only in instance fields, not in the fragment's arguments, so
        /// OnCreateDialog uses whatever this instance was constructed with.
        /// </summary>
        public ConfirmActionDialog(string title, string message, Action action = null, string actionButtonText = null, string nonActionButtonText = null)
        {
            _title = title;
            _message = message;
            _action = action;
            _actionButtonText = actionButtonText;
            _nonActionButtonText = nonActionButtonText;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var alertDialog = new AlertDialog.Builder(Activity);
            alertDialog.SetTitle(_title).SetMessage(_message)
                       .SetPositiveButton(
                           _actionButtonText ?? GetString(global::Android.Resource.String.Ok),
                           (sender, args) =>
                {
                    Dismiss();
                    // A null action makes the positive button a plain close button.
                    if (_action != null)
                        _action();
                });

            // A null or empty label leaves out the negative button entirely, which gives
            // ShowMessage its single button.
            if (!string.IsNullOrEmpty(_nonActionButtonText))
            {
                alertDialog.SetNegativeButton(_nonActionButtonText, (sender, args) =>
                {
                    Dismiss();
                });
            }

            return alertDialog.Create();
        }
    }
}
