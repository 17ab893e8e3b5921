/*
 * Shows the user's editable name and either a free-call label or the loaded credit balance, plus a
 * button that opens the add-credits screen. The shared store is connected to the host activity on
 * attach and disconnected on detach, so the two calls stay paired over the fragment's life. Views
 * are looked up once in OnCreateView and refreshed on every resume.
 */
using System;
using Android.Widget;
using GenesisAndroid;
using GenesisShared;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Util;
using System.Timers;
using System.Net.Mail;
using Android.Content;
using Android.Gms.Common;

namespace Savvy.Android
{
    public class AccountDetailFragment : Fragment
    {
        private EditText _nameField;
        private TextView _balanceText;
        private TextView _balanceValue;
        private Button _addCreditsButton;

        public AccountDetailFragment()
        {
        }

        public AccountDetailFragment(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            StateHub.Instance.Store.Connect(activity);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.fragment_account_detail, container, false);

            _nameField = view.FindViewById<EditText>(Resource.Id.name_field);
            _balanceText = view.FindViewById<TextView>(Resource.Id.balance_text);

            _balanceValue = view.FindViewById<TextView>(Resource.Id.balance_value);
            _addCreditsButton = view.FindViewById<Button>(Resource.Id.add_credits);

            _nameField.KeyPress += (sender, e) =>
            {
                // Other keys are left unhandled so the EditText still takes them; only the Enter
                // key-down saves the name and is consumed, so no newline is entered.
                e.Handled = false;
                if (e.Event.Action == KeyEventActions.Down
                        && e.KeyCode == Keycode.Enter)
                {
                    UIViewController.ShowNetworkActivity(Activity);
                    StateHub.Instance.CurrentUser.Name = _nameField.Text;
                    UIViewController.DismissNetworkActivity(Activity);
                    e.Handled = true;
                }
            };

            _addCreditsButton.Click += (sender, e) =>
            {
                AddCreditsActivity.Start(Activity);
            };

            return view;
        }

        public override async void OnResume()
        {
            base.OnResume();

            // A null FreeCallAvailable counts as false, so the credit branch runs until the value
            // is known to be true.
            if (StateHub.Instance.FreeCallAvailable.HasValue && StateHub.Instance.FreeCallAvailable.Value)
            {
                _balanceText.Text = GetString(GenesisShared.Resource.Id_balance);
                _balanceValue.Text = string.Empty;
            }
            else
            {
                _balanceText.Text = GetString(GenesisShared.Resource.Id_credit);
                await AccountHelper.LoadAndShowBalanceAsync(_balanceValue, false);
            }

            // In the credit branch this line runs only after the awaited balance load finishes, so
            // the name can appear after the balance.
            _nameField.Text = StateHub.Instance.CurrentUser.Name;
        }

        public override void OnDetach()
        {
            StateHub.Instance.Store.Disconnect();

            base.OnDetach();
        }
    }
}
