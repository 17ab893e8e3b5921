// Part of the host: the other phone apps the app's intents reach (contacts editor, messaging,
// e-mail, browser) and the push service. Each records what it was given and answers as the
// real app would; the user works them with the same typed commands.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace AndroidHost
{
    internal static class BuiltInApps
    {
        public const string PushPackage = "com.google.android.gsf";

        public static Type Resolve(Intent intent)
        {
            var scheme = intent.Data?.Scheme;
            switch (intent.Action)
            {
                case Intent.ActionInsert when intent.Type == "vnd.android.cursor.dir/contact":
                case Intent.ActionEdit when intent.Data?.Authority == "com.android.contacts":
                    return typeof(ContactsEditorActivity);
                case Intent.ActionView when scheme == "http" || scheme == "https":
                    return typeof(BrowserActivity);
                case Intent.ActionView when scheme == "smsto" || scheme == "sms" || intent.Type == "vnd.android-dir/mms-sms":
                    return typeof(MessagingActivity);
                case Intent.ActionSend:
                case Intent.ActionSendMultiple:
                case Intent.ActionSendto when scheme == "mailto":
                    return typeof(EmailActivity);
            }
            return null;
        }

        /// <summary>Registration with the push service: answers with this device's registration id.</summary>
        public static void Push(Phone phone, Intent intent)
        {
            if (intent.Action != "com.google.android.c2dm.intent.REGISTER") return;
            var file = Path.Combine(phone.DataPath, "push_registration_id");
            // The id is made on the device and kept in a file, so every later registration gets
            // the same id back until the file is removed. The real push service hands out ids from
            // its servers.
            if (!File.Exists(file)) File.WriteAllText(file, "APA91" + Guid.NewGuid().ToString("N"));
            var reply = new Intent("com.google.android.c2dm.intent.REGISTRATION").AddCategory(phone.PackageName);
            reply.PutExtra("registration_id", File.ReadAllText(file));
            phone.Note("[push] registered " + intent.GetStringExtra("sender"));
            phone.SendBroadcast(reply);
        }
    }

    /// <summary>A built-in app's screen: labelled fields and buttons made in code.</summary>
    public abstract class BuiltInActivity : Activity
    {
        protected LinearLayout Screen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Screen = new LinearLayout(this);
            SetContentView(Screen);
        }

        protected TextView Line(string text) { var v = new TextView(this) { Text = text }; Screen.AddView(v); return v; }
        protected EditText Field(string tag, string value) { var v = new EditText(this) { Tag = tag, Text = value ?? string.Empty, Hint = tag }; Screen.AddView(v); return v; }
        protected void Action(string text, Action onClick) { var b = new Button(this) { Text = text, Tag = text }; b.Click += (s, e) => onClick(); Screen.AddView(b); }
        /// <summary>Notes what the app did; only an app that saves something answers Ok (messaging and e-mail give no result).</summary>
        protected void Done(string note, Intent data = null) { Phone.Current.Note(note); if (data != null) SetResult(Result.Ok, data); Finish(); }
    }

    public class ContactsEditorActivity : BuiltInActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            bool insert = Intent.Action == Intent.ActionInsert;
            var existing = insert ? ((string name, System.Collections.Generic.List<string> details)?)null : Phone.Current.Contacts.Describe(long.Parse(Intent.Data.LastPathSegment));
            ActionBar.Title = insert ? "Contacts: new contact" : "Contacts: edit contact";
            var name = Field("name", Intent.GetStringExtra("name") ?? existing?.name);
            var phone = Field("phone", Intent.GetStringExtra("phone"));
            var email = Field("email", Intent.GetStringExtra("email"));
            if (existing != null) Line("Saved: " + string.Join(", ", existing.Value.details));
            Action("Save", () => {
                var id = insert
                    ? Phone.Current.Contacts.AddContact(name.Text, new[] { phone.Text }, new[] { email.Text })
                    : Phone.Current.Contacts.EditContact(long.Parse(Intent.Data.LastPathSegment), name.Text, phone.Text, email.Text);
                Done("[contacts] saved " + name.Text, new Intent().SetData(Android.Net.Uri.Parse("content://com.android.contacts/contacts/" + id)));
            });
        }
    }

    public class MessagingActivity : BuiltInActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.Title = "Messaging";
            var to = Field("to", Intent.GetStringExtra("address") ?? Intent.Data?.SchemeSpecificPart);
            var body = Field("body", Intent.GetStringExtra("sms_body"));
            Action("Send", () => Done("[sms] to " + to.Text + ": " + body.Text));
        }
    }

    public class EmailActivity : BuiltInActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.Title = "E-mail";
            string Join(string key) => string.Join(", ", Intent.GetStringArrayExtra(key) ?? new string[0]);
            var to = Field("to", Join(Intent.ExtraEmail));
            var bcc = Field("bcc", Join(Intent.ExtraBcc));
            var subject = Field("subject", Intent.GetStringExtra(Intent.ExtraSubject));
            var body = Field("body", Intent.GetStringExtra(Intent.ExtraText));
            Action("Send", () => Done("[e-mail] to " + to.Text + " bcc " + bcc.Text + " subject " + subject.Text + ": " + body.Text));
        }
    }

    public class BrowserActivity : BuiltInActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.Title = "Browser";
            Line(Intent.Data.ToString());
            Phone.Current.Note("[browser] " + Intent.Data);
        }
    }
}
