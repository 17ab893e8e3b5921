/*
 * Screen for inviting people to the app by SMS, email or social sharing, using the user's invite
 * code. Callers either pass a contact id as the "contactID" extra or use Start, which registers a
 * phone number and parent tab on SavvyApp for OnCreate to read back. OnCreate then picks a mode. A
 * known contact shows only the SMS and email buttons that contact can use. A phone number opens
 * the SMS composer at once. Otherwise the buttons open SelectContactsActivity, and
 * OnActivityResult later takes the chosen contacts and composes the message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using GenesisAndroid;
using GenesisApp;
using GenesisShared;
using NLog;
using Android.OS;
using Android.Graphics;
using Java.Lang;
using Android.Runtime;
using Uri = Android.Net.Uri;

namespace Savvy.Android
{
    [global::Android.App.ActivityAttribute(Label = "Invite", 
             ScreenOrientation=ScreenOrientation.Portrait, 
                           ConfigurationChanges=ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, 
                                                                Theme = "@style/Theme.Blue")]
    public class InviteActivity : C3Activity
    {
        private readonly int SendToSMS = 3;
        private readonly int SendToEmail = 2;
        LinearLayout EmailLinearLayout;
        LinearLayout MessageLinearLayout;
        TextView inviteCode_textView;
        string _inviteCode;
        /// <summary>
        /// Outcome of the last social share. The Share callbacks set it, OnResume shows it once and
        /// then clears it, and null means there is nothing to report.
        /// </summary>
        SocialHelper.ShareResult? ShareResult = null;

        /// <summary>
        /// The context must be an Activity, because its Application is read through that cast. The
        /// parameters are registered under this activity's type and are applied in OnCreate only
        /// when no "contactID" extra is present.
        /// </summary>
        public static void Start(Context context, string phoneNumber, int parentTab = -1)
        {
            var application = (SavvyApp)(context as global::Android.App.Activity).Application;
            application.RegisterActivityParameters(typeof(InviteActivity), new Dictionary<string, object> { { "PhoneNumber", phoneNumber }, { "ParentTab", parentTab } });

            Intent intent = new Intent(context, typeof(InviteActivity));
            context.StartActivity(intent);
        }

        public List<C3Contact> Contacts { get; set;}

        public string PhoneNumber { get; set; }

        public int ParentTab { get; set; }

        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            ShareResult = null;

            this.SetContentView(Resource.Layout.InviteActivityView);


            EmailLinearLayout = FindViewById<LinearLayout>(Resource.Id.EmailLinearLayout);
            MessageLinearLayout = FindViewById<LinearLayout>(Resource.Id.MessageLinearLayout);

            var fb_invite = FindViewById<LinearLayout>(Resource.Id.fb_invite_linearlayout);
            var twitter_invite = FindViewById<LinearLayout>(Resource.Id.twitter_invite_linearlayout);
            var view_referral_code = FindViewById<TextView>(Resource.Id.view_referrra_code);
            this.SetupActionBar(Resource.String.Invite_Title, true);

            // A "contactID" extra selects a single contact; without it, the parameters registered
            // by Start are applied instead. An id that matches no contact leaves Contacts null, so
            // the later modes take over.
            if (Intent.HasExtra("contactID"))
            {
                var contactID = Intent.Extras.Get("contactID");
                if (contactID != null)
                {
                    var contact = C3Contact.WithContactId(Convert.ToInt32(contactID));
                    if (contact != null)
                        Contacts = new List<C3Contact> { contact };
                }
            }
            else
            {
                (this.Application as SavvyApp).RetrieveActivityParameters(this);
            }

            inviteCode_textView = FindViewById<TextView>(Resource.Id.inviteCode);
            // The code is awaited before any buttons are wired, because the SMS and email texts
            // embed it through GetInviteLink.
            await this.ShowInviteCode();

            // Contact mode shows each channel only if the first contact has at least one phone
            // number or email address. The early return skips the contact-picker handlers at the
            // end of the method.
            if (Contacts != null && Contacts.Count > 0)
            {
                if (Contacts[0].Phones.Length == 0)
                    this.MessageLinearLayout.Visibility = ViewStates.Gone;
                else
                    this.MessageLinearLayout.Click += (a, c) => PresentSmsUI();

                if (Contacts[0].Emails.Length == 0)
                    this.EmailLinearLayout.Visibility = ViewStates.Gone;
                else
                    this.EmailLinearLayout.Click += (a, c) => PresentEmailUI();

                fb_invite.Visibility = ViewStates.Gone;
                twitter_invite.Visibility = ViewStates.Gone;
                view_referral_code.Visibility = ViewStates.Gone;
                return;
            }
            //If does not come from ContactScreen > Have Phone Number 
            else if (!string.IsNullOrEmpty(PhoneNumber))
            {
                this.PresentSmsUI();
                fb_invite.Visibility = ViewStates.Gone;
                twitter_invite.Visibility = ViewStates.Gone;
                view_referral_code.Visibility = ViewStates.Gone;
            }
            else
            {
                // Without contacts or a number, the social buttons and the referral code link
                // appear only when the screen was opened from the contacts tab.
                if(ParentTab != (int) MainActivity.Tabs.TAB_CONTACT)
                {
                    fb_invite.Visibility = ViewStates.Gone;
                    twitter_invite.Visibility = ViewStates.Gone;
                    view_referral_code.Visibility = ViewStates.Gone;
                }
                else
                {
                    fb_invite.Visibility = ViewStates.Visible;
                    fb_invite.Click += (a, c) => Share(SocialHelper.Facebook, Resources.GetString(Resource.String.Invite_Facebook_Invite_Text));

                    twitter_invite.Visibility = ViewStates.Visible;
                    twitter_invite.Click += (a, c) => Share(SocialHelper.Twitter, Resources.GetString(Resource.String.Invite_Twitter_Invite_Text));

                    view_referral_code.Visibility = ViewStates.Visible;
                    view_referral_code.Click += (a, c) => ReferralCodeActivity.Start(this);
                }
            }

            // In both non-contact modes these buttons open the contact picker, which Helper first
            // sets up for phone or email invites.
            MessageLinearLayout.Click += (a, c) => ShowChooseToHavePhoneNumberUsers();
            EmailLinearLayout.Click += (a, c) => ShowChooseToHaveEmailUsers();
        }

        /// <summary>
        /// Reports a share outcome recorded by the SocialHelper callbacks, then clears it so each
        /// outcome is shown only once.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (ShareResult != null)
            {
                if (ShareResult == SocialHelper.ShareResult.Done)
                    this.ShowMessage(Resources.GetString(Resource.String.ProgressHUD_Tilte_OK), Resources.GetString(Resource.String.Invite_Invitation_Sent), null, null);
                else if (ShareResult == SocialHelper.ShareResult.Cancelled)
                    this.ShowMessage(Resources.GetString(Resource.String.General_Cancel), Resources.GetString(Resource.String.Invite_Cancelled_Request), null, null);
                else if (ShareResult == SocialHelper.ShareResult.Failed)
                    this.ShowMessage(Resources.GetString(Resource.String.General_Failed), Resources.GetString(Resource.String.Invite_Failed_Request), null, null);

                ShareResult = null;
            }
        }

        /// <summary>
        /// Because the value is cleared here, OnResume reports only an outcome recorded after the
        /// activity left the foreground, such as during the share UI.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            ShareResult = null;
        }

        /// <summary>
        /// Raises an "OnClose" event through SavvyApp on every stop, including when another screen
        /// only covers this one.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            var application = this.Application as SavvyApp;
            application.FireInterActivityEvent(this, "OnClose", null, true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The action bar's home button acts like the back button.
                case global::Android.Resource.Id.Home:
                    this.OnBackPressed();
                    return true;

            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Fetches the code from StateHub and keeps it in _inviteCode, which GetInviteLink reads.
        /// </summary>
        async Task ShowInviteCode()
        {
            _inviteCode = await StateHub.Instance.InviteCodeAsync();
            inviteCode_textView.Text = _inviteCode;
        }

        void ShowChooseToHaveEmailUsers()
        {
            Helper.ToInviteWithEmail();
            SelectContactsActivity.Start(this);
        }

        void ShowChooseToHavePhoneNumberUsers()
        {
            Helper.ToInviteWithPhone();
            SelectContactsActivity.Start(this);
        }

        /// <summary>
        /// Collects every email address of every contact and puts them all in Bcc beside one fixed
        /// To address, so recipients do not see each other; the body is the HTML invite text.
        /// Contacts must be non-null here.
        /// </summary>
        void PresentEmailUI()
        {
            var inviteMails = new List<string>(Contacts.Count);
            foreach (var contact in Contacts)
            {
                foreach (var email in contact.Emails)
                {
                    inviteMails.Add(email.Address);
                }
            }

            var inviteHTML = BuildInviteHTML();
            {
                Intent emailIntent = new Intent(Intent.ActionSendMultiple);
                emailIntent.SetType("plain/text");
                emailIntent.PutExtra(Intent.ExtraEmail, new string[] { "invite@invites.example" });
                emailIntent.PutExtra(Intent.ExtraBcc, inviteMails.ToArray());
                emailIntent.PutExtra(Intent.ExtraSubject, GetString(Resource.String.Invite_Email_Subject));
                emailIntent.PutExtra(Intent.ExtraText, inviteHTML);

                StartActivityForResult(emailIntent, SendToEmail);
            }
        }

        /// <summary>
        /// Builds a semicolon-separated recipient list from the first phone number of each contact,
        /// and a contact with no phones adds nothing. For example, contacts A (111, 222) and B
        /// (333) give "111;333". Without contacts, PhoneNumber is used on its own.
        /// </summary>
        void PresentSmsUI()
        {
            string inviteText = BuildInviteText();

            string receiver = string.Empty;
            if (Contacts != null && Contacts.Count > 0)
            {                  
                foreach (var contact in Contacts)
				{
					foreach (var phn in contact.Phones)
					{
						receiver += phn.Number;

						// The separator is left off after the last contact in the list, which is
						// found by reference comparison.
						if (contact != Contacts[Contacts.Count - 1]) {
							receiver += ";";
						}

						break;
					}
				}
            }
            else if (!string.IsNullOrEmpty(PhoneNumber))
                receiver += PhoneNumber;
            
            // The recipients go both into the "address" extra and into an smsto: URI, and the
            // invite text goes into "sms_body".
            Intent smsIntent = new Intent(Intent.ActionView);
            smsIntent.SetType("vnd.android-dir/mms-sms");
            smsIntent.PutExtra("address", receiver);
            smsIntent.PutExtra("sms_body", inviteText); 
            smsIntent.PutExtra ("exit_on_sent", true);
            smsIntent.PutExtra("finishActivityOnSaveCompleted", true);
            smsIntent.SetData(Uri.Parse ("smsto:" + receiver));
            StartActivityForResult (smsIntent, SendToSMS);

            // When started for a single phone number, the screen closes right after handing off to
            // the SMS app, so going back does not return here.
            if (!string.IsNullOrEmpty(PhoneNumber))
            {
                this.Finish();
            }
        }

        void ShowInviteMess()
        {
        }

        /// <summary>
        /// Handles only successful results whose request code equals ContactHelper's CreateContact
        /// or EditContact. Contacts is rebuilt from Helper.SelectContactIDs, dropping ids with no
        /// matching contact. The "SearchFilters" extra, which reads as -1 when absent, decides
        /// whether the email or SMS composer opens next.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == (int)ContactHelper.RequestCode.CreateContact || requestCode == (int)ContactHelper.RequestCode.EditContact)
                {
                    Contacts = new List<C3Contact>();
                    List<int> selectIDs = Helper.SelectContactIDs;
                    foreach (int contactId in selectIDs)
                    {
                        var contact = C3Contact.WithContactId(contactId);
                        if (contact != null)
                            Contacts.Add(contact);
                    }
                    var searchFilters = data.GetIntExtra("SearchFilters", -1);
                    switch (searchFilters)
                    {
                        case (int)InviteType.Email:
                            this.PresentEmailUI();
                            break;
                        case (int)InviteType.SMS:
                            this.PresentSmsUI();
                            break;

                    };
                }
            }
        }

        /// <summary>
        /// Both texts are resource format strings that get the invite link as {0}; the email
        /// variant becomes the body in PresentEmailUI.
        /// </summary>
        string BuildInviteText()
        {
            return string.Format(GetString(Resource.String.Invite_Message_With_InviteCode), GetInviteLink());
        }

        string BuildInviteHTML()
        {
            return string.Format(GetString(Resource.String.Invite_Email_Message_With_InviteCode), GetInviteLink());
        }

        protected const string InviteLinkBase = "http://invites.example/invite";

        /// <summary>
        /// Appends the invite code as i and, when the current user has a name, the URL-escaped name
        /// as n. For example, code "ABC" and name "Ann Lee" give the base followed by
        /// "?i=ABC&amp;n=Ann%20Lee".
        /// </summary>
        string GetInviteLink()
        {
            string args;
            var userName = StateHub.Instance.CurrentUser.Name;
            if (string.IsNullOrEmpty(userName))
                args = string.Format("?i={0}", _inviteCode);
            else
                args = string.Format("?i={0}&n={1}", _inviteCode, System.Uri.EscapeDataString(userName));
            return InviteLinkBase + args;
        }

        /// <summary>
        /// The invitation text is a format string whose {0} receives the invite link, and the app
        /// icon is decoded as the share image. The three callbacks only record the outcome in
        /// ShareResult and leave the message to OnResume.
        /// </summary>
        void Share(Xamarin.Social.Service service, string invitationText)
        {
            var inviteLink = GetInviteLink();

            var message = string.Format(invitationText,
                inviteLink);

            var savvyLogo = global::Android.Graphics.BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.ic_launcher);

            SocialHelper.Share(
                this,
                message,
                inviteLink,
                savvyLogo,
                service,
                () => ShareResult = SocialHelper.ShareResult.Done,
                () => ShareResult = SocialHelper.ShareResult.Cancelled,
                () => ShareResult = SocialHelper.ShareResult.Failed);
        }
    }
}
