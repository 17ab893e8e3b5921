/*
 * Builds the account menu list: each row opens a related screen, a version line is filled in and
 * logged, and a tooltip is attached to the free-credit row shortly after the view is made. Most
 * rows launch another activity directly. The calling-rates row first opens a country picker whose
 * selection opens that country's rates, and the manage-account row fetches a session token and
 * opens a validation URL in an external viewer. The static logger serves both the version logging
 * and the token error path.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Plus;
using Android.Net;
using Android.Widget;

using GenesisAndroid;
using GenesisShared;
using Android.Gms.Common;

namespace Savvy.Android
{
    public class AccountMenuFragment : Fragment
    {
        private TableRow _getFreeCredit;

        public AccountMenuFragment()
        {
            // Required empty public constructor
        }

        public AccountMenuFragment(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.account_menu, container, false);

            _getFreeCredit = view.FindViewById<TableRow>(Resource.Id.GetFreeCredit);
            _getFreeCredit.Click += OnInviteFriendsClick;
            view.FindViewById(Resource.Id.ReferralCode).Click += OnReferralCodeClick;
            view.FindViewById(Resource.Id.CallingRates).Click += OnCallingRatesClick;
            view.FindViewById(Resource.Id.PhoneNumbers).Click += OnCallerIdClick;
            view.FindViewById(Resource.Id.ManageAccount).Click += OnGetCreditsClick;
            view.FindViewById(Resource.Id.FeedbackAndSupport).Click += OnHelpClick;
            ShowVersionInfo(view.FindViewById<TextView>(Resource.Id.VersionInfo));
            AddTooltips();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        private void AddTooltips()
        {
            // The tooltip is posted to a Handler created on the UI thread and runs 100 ms later,
            // after OnCreateView has returned the view.
            new global::Android.OS.Handler().PostDelayed(() =>
            {
                _getFreeCredit.SetTooltip(GenesisShared.Resource.Id_InviteFriendsToSavvyBeforeMarch15,
                    C3Tooltip.Positions.InsideRight);
            }, 100);
        }

        private void ShowVersionInfo(TextView versionInfo)
        {
            PackageInfo info = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0);

            // v1.1.1-123-5b3186b
            string appVersion = info.VersionName;
            int buildNumber = info.VersionCode;
            // Keeps the first seven characters of the commit hash, so with version name 1.1.1 and
            // version code 123 the log line starts "Version: 1.1.1-123-" followed by those seven.
            string buildHash = StateHub.Instance.GitCommitHash.SafeSubstring(0, 7);

            // Record version specific information for use on the server
            string domain = StateHub.Instance.APIDomain;
            var host = StateHub.Instance.LastConnectedServer;
            Logger.Info("Version: {0}-{1}-{2}, Domain: {3}, Host: {4}",
                appVersion, buildNumber, buildHash, domain, host);

            // Lets use android compatible formatting (no %H$s
            versionInfo.Text = string.Format(GetString(GenesisShared.Resource.Id_version), appVersion, buildNumber, buildHash);
        }

        static NLog.Logger Logger = NLog.LogManager.GetLogger("AccountMenuFragment");

        private void OnInviteFriendsClick(object sender1, EventArgs e1)
        {
            InviteActivity.Start(Activity, null, (int)ContactActivity.ShareLocation.ReferFriends);
        }

        private void OnReferralCodeClick(object sender1, EventArgs e1)
        {
            ReferralCodeActivity.Start(Activity);
        }

        private void OnCallingRatesClick(object sender1, EventArgs e1)
        {
            // keepOpen is true and this handler runs for each choice; the sender is the picker
            // activity, so the rates screen is started from it rather than from this fragment's
            // activity.
            EventHandler handler = (sender2, e2) =>
            {
                var country = (e2 as C3CountryEventArgs).Country;
                CountryRatesActivity.Start((SelectCountryActivity)sender2, country);
            };
            SelectCountryActivity.Start(Activity, handler, showRate: true, keepOpen: true);
        }

        private void OnCallerIdClick(object sender1, EventArgs e1)
        {
            CallerIDActivity.Start(Activity);
        }

        private async void OnGetCreditsClick(object sender1, EventArgs e1)
        {
            PackageInfo info = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0);

            // A session token is fetched for each click; it is escaped because it travels as a
            // query value. Without one (an error, a timeout, a lost connection) nothing opens.
            string secret;
            try
            {
                secret = await new MagellanAPI().GetSessionAuthTokenAsync();
            }
            catch (Exception e)
            {
                Logger.Error("OnGetCreditsClick: {0}", e.Message);
                return;
            }
            var urlBase = StateHub.Instance.WebURLBase;
            var url = new StringBuilder(urlBase);
            // With platform P and version 1.1.1 the result is the base plus
            // /account/authenticate/validate?platform=P&version=1.1.1&secret= and the escaped
            // token; only the token is escaped.
            url.Append("/account/authenticate/validate?")
                .Append("platform=").Append(StateHub.Instance.Device.Platform)
                .Append("&version=").Append(info.VersionName)
                .Append("&secret=").Append(System.Uri.EscapeDataString(secret));

            // Only the base is logged, so the token stays out of the log.
            Logger.Info("Web URL: {0}", urlBase);
            // The URL goes to whichever app handles a VIEW intent for it, not to the in-app web
            // view used for help.
            var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url.ToString()));
            StartActivity(intent);
        }

        private void OnHelpClick(object sender1, EventArgs e1)
        {
            WebViewActivity.Start(Activity, "https://support.example/",
                GenesisShared.Resource.Id_help);
        }
    }
}
