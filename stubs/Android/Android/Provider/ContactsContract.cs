// Stand-in for Android.Provider.ContactsContract: the contacts provider's URIs, column names and type labels.
using System.IO;
using Android.Content;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
    public enum PhoneDataKind { Custom = 0, Home = 1, Mobile = 2, Work = 3, FaxWork = 4, FaxHome = 5, Pager = 6, Other = 7, Main = 12 }
    public enum EmailDataKind { Custom = 0, Home = 1, Work = 2, Other = 3, Mobile = 4 }
    public enum AddressDataKind { Custom = 0, Home = 1, Work = 2, Other = 3 }

    public sealed class ContactsContract
    {
        public const string Authority = "com.android.contacts";
        public static readonly Uri AuthorityUri = Uri.Parse("content://" + Authority);

        public sealed class Contacts
        {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/contacts");
            public static readonly Uri ContentFilterUri = Uri.Parse("content://com.android.contacts/contacts/filter");
            public const string ContentType = "vnd.android.cursor.dir/contact";

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
                public const string Starred = "starred";
                public const string PhotoUri = "photo_uri";
            }

            /// <summary>The contact's photo, or null when it has none.</summary>
            public static Stream OpenContactPhotoInputStream(ContentResolver cr, Uri contactUri)
            {
                try { return cr.OpenInputStream(Uri.WithAppendedPath(contactUri, "photo")); }
                catch (FileNotFoundException) { return null; }
            }
        }

        public sealed class Data
        {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/data");

            public static class InterfaceConsts
            {
                public const string Mimetype = "mimetype";
                public const string DisplayName = "display_name";
                public const string DisplayNameAlt = "display_name_alt";
                public const string PhotoUri = "photo_uri";
                public const string PhotoThumbUri = "photo_thumb_uri";
                public const string Starred = "starred";
                public const string ContactId = "contact_id";
                public const string RawContactId = "raw_contact_id";
            }
        }

        public sealed class RawContacts
        {
            public static readonly Uri ContentUri = Uri.Parse("content://com.android.contacts/raw_contacts");
        }

        public sealed class PhoneLookup
        {
            public static readonly Uri ContentFilterUri = Uri.Parse("content://com.android.contacts/phone_lookup");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
                public const string Number = "number";
                public const string Type = "type";
                public const string Label = "label";
            }
        }

        public sealed class CommonDataKinds
        {
            /// <summary>Android's label for a type; a custom type shows its own label.</summary>
            static string Label(string typeLabel, bool custom, string label) =>
                custom && !string.IsNullOrEmpty(label) ? label : typeLabel ?? "Custom";

            public sealed class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public const string Number = "data1";

                public static class InterfaceConsts
                {
                    public const string Type = "data2";
                    public const string Label = "data3";
                }

                /// <summary>
                /// The resources argument is ignored and the labels are fixed English text, where
                /// Android looks them up in the given resources; a custom type with an empty label
                /// gives Custom, as on Android.
                /// </summary>
                public static string GetTypeLabel(Android.Content.Res.Resources res, PhoneDataKind type, string label)
                {
                    string text = null;
                    switch (type)
                    {
                        case PhoneDataKind.Home: text = "Home"; break;
                        case PhoneDataKind.Mobile: text = "Mobile"; break;
                        case PhoneDataKind.Work: text = "Work"; break;
                        case PhoneDataKind.FaxWork: text = "Work Fax"; break;
                        case PhoneDataKind.FaxHome: text = "Home Fax"; break;
                        case PhoneDataKind.Pager: text = "Pager"; break;
                        case PhoneDataKind.Other: text = "Other"; break;
                        case PhoneDataKind.Main: text = "Main"; break;
                    }
                    return Label(text, type == PhoneDataKind.Custom, label);
                }
            }

            public sealed class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
                public const string Address = "data1";

                public static class InterfaceConsts
                {
                    public const string Type = "data2";
                    public const string Label = "data3";
                }

                /// <summary>
                /// As with phones, res is ignored and the English labels are fixed.
                /// </summary>
                public static string GetTypeLabel(Android.Content.Res.Resources res, EmailDataKind type, string label)
                {
                    string text = null;
                    switch (type)
                    {
                        case EmailDataKind.Home: text = "Home"; break;
                        case EmailDataKind.Work: text = "Work"; break;
                        case EmailDataKind.Other: text = "Other"; break;
                        case EmailDataKind.Mobile: text = "Mobile"; break;
                    }
                    return Label(text, type == EmailDataKind.Custom, label);
                }
            }

            public sealed class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
                public const string FormattedAddress = "data1";
                public const string Street = "data4";
                public const string Neighborhood = "data6";
                public const string City = "data7";
                public const string Region = "data8";
                public const string Postcode = "data9";
                public const string Country = "data10";

                public static class InterfaceConsts
                {
                    public const string Type = "data2";
                    public const string Label = "data3";
                }

                /// <summary>
                /// Same fixed English labels here, with res ignored.
                /// </summary>
                public static string GetTypeLabel(Android.Content.Res.Resources res, AddressDataKind type, string label)
                {
                    string text = null;
                    switch (type)
                    {
                        case AddressDataKind.Home: text = "Home"; break;
                        case AddressDataKind.Work: text = "Work"; break;
                        case AddressDataKind.Other: text = "Other"; break;
                    }
                    return Label(text, type == AddressDataKind.Custom, label);
                }
            }

            public sealed class StructuredName
            {
                public const string ContentItemType = "vnd.android.cursor.item/name";
                public const string DisplayName = "data1";
                public const string GivenName = "data2";
                public const string FamilyName = "data3";
                public const string Prefix = "data4";
                public const string MiddleName = "data5";
                public const string Suffix = "data6";
            }
        }
    }
}
