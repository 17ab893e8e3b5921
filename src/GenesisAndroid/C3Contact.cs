/*
 * Builds a snapshot of one device contact from the Android contacts provider and can write its
 * starred flag back. WithContactId reads every data row for a contact id and sorts each row by its
 * mimetype into a name, phone, email, postal address or photo URI. It returns a new C3Contact, or
 * null if anything throws. GetName, GetInitial and the avatar methods then work only from that
 * snapshot; the avatar methods open the stored photo URIs through the content resolver. Setting
 * IsFavorite is the one member that changes the device: it updates the Starred column at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Provider;
using SQLite;

using GenesisAndroid;
using GenesisShared;
using ContactsPhone = Android.Provider.ContactsContract.CommonDataKinds.Phone;
using ContactsEmail = Android.Provider.ContactsContract.CommonDataKinds.Email;
using ContactsPostal = Android.Provider.ContactsContract.CommonDataKinds.StructuredPostal;

namespace GenesisAndroid
{
    /// <summary>
    /// Only Id and IsSavvyUser are SQLite columns; the [Ignore] members are filled from the
    /// contacts provider each time WithContactId runs.
    /// </summary>
    public class C3Contact : BaseModel
    {
        private static NLog.Logger logger = NLog.LogManager.GetLogger ("C3Contact");
        private Boolean _isFavorite;

        public C3Contact ()
        {
        }

        [PrimaryKey]
        public long Id { get; set; }
        public bool? IsSavvyUser { get; set; }

        [Ignore]
        public List<string> HashPhoneNumbers { get; set; }

        [Ignore]
        public bool IsFavorite { 
            get { return _isFavorite; }
            // Every assignment, even of the value already held, writes to the contacts provider on
            // the calling thread.
            set {
                _isFavorite = value;
                SaveFavoriteFlag (value);
            }
        }
        [Ignore]
        public String AvatarThumbnailUrl { get; set; }
        [Ignore]
        public String AvatarUrl { get; set; }
        [Ignore]
        public bool IsFlagged { get; set; }
        [Ignore]
        public StructuredName Name { get; private set; }
        [Ignore]
        public Phone[] Phones { get; private set;}
        [Ignore]
        public Email[] Emails { get; private set;}
        [Ignore]
        public Address[] Addresses { get; private set;}

        /// <summary>
        /// Updates the Starred column of the Contacts row whose _id is this.Id, storing 1 for true
        /// and 0 for false; an Id that matches no contact updates nothing.
        /// </summary>
        private void SaveFavoriteFlag(bool fav)
        {
            ContentResolver cr = Android.App.Application.Context.ContentResolver;
            ContentValues values = new ContentValues ();
            values.Put (ContactsContract.Contacts.InterfaceConsts.Starred, fav ? 1 : 0);
            cr.Update (Android.Provider.ContactsContract.Contacts.ContentUri, values, 
                "_id=?", new string[]{ this.Id.ToString () });
        }

        /// <summary>
        /// Falls back from the trimmed primary display name to the first phone number, then to the
        /// localized no-name text. For example, a contact with no name row whose first phone is
        /// "555 0100" shows "555 0100". Phones must already be set, as WithContactId does, because
        /// its Length is read whenever the name is missing.
        /// </summary>
        public string GetName()
        {
            if (this.Name != null && !string.IsNullOrEmpty (this.Name.DisplayNamePrimary)) {
                return this.Name.DisplayNamePrimary.Trim ();
            } else if (Phones.Length > 0) {
                return this.Phones [0].Number;
            }

            return "(no name)".T ("NoName");
        }

        public string GetFirstLastInitial()
        {
            return String.Empty;
        }

        /// <summary>
        /// Returns "#" for a missing name or one starting with a digit or punctuation. Otherwise it
        /// returns the first letter of the primary name, plus the first letter of the alternative
        /// name when the two differ. For example, primary "Ann Lee" and alt "Lee, Ann" give "AL",
        /// while equal names give just "A".
        /// </summary>
        public string GetInitial ()
        {
            if (this.Name == null || string.IsNullOrEmpty(this.Name.DisplayNamePrimary)) {
                return "#";
            }

            string rval;
            if (char.IsPunctuation(this.Name.DisplayNamePrimary.ElementAt(0)))
            {
                rval = "#";
            } 
            else if (char.IsDigit(this.Name.DisplayNamePrimary.ElementAt(0)))
            {
                rval = "#";
            } 
            else if (this.Name.DisplayNamePrimary == this.Name.DisplayNameAlt)
            {
                // skip alt name/display name (if it's the same as above)..
            rval = this.Name.DisplayNamePrimary.SafeSubstring (0, 1);
            }
            else {
                rval = this.Name.DisplayNamePrimary.SafeSubstring (0, 1) + this.Name.DisplayNameAlt.SafeSubstring (0, 1);
            }
            return rval;
        }

        public MonoTouch.UIKit.UIImage GetAvatarThumbnail()
        {
            
            return GetAvatar (this.AvatarThumbnailUrl);
            
        }

        public MonoTouch.UIKit.UIImage GetAvatarOriginal()
        {
            return GetAvatar (this.AvatarUrl);
        }

        public MonoTouch.UIKit.UIImage GetFrostedAvatar()
        {
            // won't be cached - should only call on a background thread
            MonoTouch.UIKit.UIImage rval = GetAvatarOriginal ();
            if (rval != null) {
                rval = (MonoTouch.UIKit.UIImage)Savvy.Android.BitmapDrawableExtension.Blur (rval, true, 10f);
            }
            return rval;
        }

        /// <summary>
        /// Returns null when the URL is empty or no bitmap is produced; otherwise it wraps the
        /// bitmap with mipmapping turned on. The URL is opened through the content resolver, so it
        /// has to be a URI the resolver can read, such as the photo URIs stored by WithContactId.
        /// </summary>
        private MonoTouch.UIKit.UIImage GetAvatar(string url)
        {
            Android.Graphics.Bitmap bitmap = null;
            if (!string.IsNullOrEmpty (url)) {
                Android.Net.Uri uri = Android.Net.Uri.Parse (url);
                bitmap = MediaStore.Images.Media.GetBitmap (Android.App.Application.Context.ContentResolver, uri);
            }
            if (bitmap != null) {
                MonoTouch.UIKit.UIImage image = new MonoTouch.UIKit.UIImage (bitmap);
                image.SetMipMap (true);
                return image;
            }
            return null;
        }

        public bool SearchByName(string filter)
        {
            return false;
        }

        #region Contact Selection/loading from device
        /// <summary>
        /// Queries the Data table for every row of the contact, of any kind, and folds them into
        /// one object. Any exception, whether from the query or a row extractor, is logged and
        /// turns into a null result, so callers must check for null.
        /// </summary>
        public static C3Contact WithContactId (long contactId)
        {
            try {
                ContentResolver cr = global::Android.App.Application.Context.ContentResolver;
                Android.Database.ICursor cursor = cr.Query (Android.Provider.ContactsContract.Data.ContentUri, 
                    null, "contact_id=?", 
                    new string[] { contactId.ToString () }, null);

                StructuredName name = null;

                List<Phone> phones = new List<Phone> ();
                List<Email> emails = new List<Email> ();
                List<Address> addresses = new List<Address> ();

                string avatar = null;
                string avatarThumbnail = null;

                int starred = 0;

                try {
                    while (cursor.MoveToNext ()) {
                        string mimeType = cursor.GetString (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.Mimetype));

                        // The tests run in this order and the first match wins, so a row goes into
                        // at most one bucket. A later name or photo row replaces an earlier one,
                        // and rows of any other kind are skipped.
                        if (mimeType.Contains ("email")) {
                            emails.Add (ExtractEmail (cursor));
                        } else if (mimeType.EndsWith ("/name")) {
                            name = ExtractContactName (cursor);
                        } else if (mimeType.Contains ("phone")) {
                            phones.Add (ExtractPhoneNumber (cursor));
                        } else if (mimeType.Contains ("postal-address")) {
                            addresses.Add (ExtractAddress (cursor));
                        } else if (mimeType.Contains ("photo")) {
                            avatar = cursor.GetString (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.PhotoUri));
                            avatarThumbnail = cursor.GetString (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.PhotoThumbUri));
                        }
                        // Starred is summed over all rows, every kind included, so the contact
                        // counts as a favorite if any row reports a non-zero value.
                        starred += cursor.GetInt (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.Starred));
                    }
                } finally {
                    // The cursor is closed even when an extractor throws; that exception then
                    // reaches the outer catch and the method returns null.
                    if (cursor != null) {
                        cursor.Close ();
                    }
                }

                // clean collection with empty objects
                emails.RemoveAll (item => (string.IsNullOrEmpty (item.Address)));
                addresses.RemoveAll (item => (string.IsNullOrEmpty (item.FormattedAddress)));

                bool isSavvy = false;
                // IsSavvyUser is true only when StateHub's address book lists a Savvy user with
                // this same contact id.
                if (StateHub.Instance.AddressBook.SavvyUsers.Exists (op => op.Id == contactId)) {
                    isSavvy = true;
                }
                
                // AvatarUrl falls back to the thumbnail URI when the photo row had no full-size
                // URI, so a photo row with only a thumbnail gives the same URI for both.
                // _isFavorite is set through its field so that building the object writes nothing
                // back to the provider.
                return new C3Contact () {
                    Id = contactId,
                    Name = name,
                    Phones = phones.ToArray (),
                    Emails = emails.ToArray (),
                    Addresses = addresses.ToArray (),
                    AvatarThumbnailUrl = avatarThumbnail,
                    AvatarUrl = string.IsNullOrEmpty (avatar) ? avatarThumbnail : avatar,
                    _isFavorite = starred > 0,
                    IsSavvyUser = isSavvy
                };


            } catch (Exception e) {
                logger.Error (string.Format ("Error:{0}, at Contact.WithContactId",e.Message));
                return null;
            }


        }


        /// <summary>
        /// For a name row, the generic data1 column holds the structured name's display name.
        /// DisplayNamePrimary and DisplayNameAlt come from the contact-level display name columns
        /// that each Data row carries.
        /// </summary>
        private static StructuredName ExtractContactName (Android.Database.ICursor cursor)
        {
            return new StructuredName () {
                DisplayName = cursor.GetString (cursor.GetColumnIndex ("data1")),
                DisplayNamePrimary = cursor.GetString (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.DisplayName)),
                DisplayNameAlt = cursor.GetString (cursor.GetColumnIndex (ContactsContract.Data.InterfaceConsts.DisplayNameAlt)),
                FamilyName = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredName.FamilyName)),
                GivenName = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredName.GivenName)),
                MiddleName = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredName.MiddleName)),
                Prefix = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredName.Prefix)),
                Suffix = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredName.Suffix))
            };
        }
        /// <summary>
        /// Type is the provider's integer type code cast to PhoneDataKind; Label holds the custom
        /// label text that GetLocalizedLabel uses when the type is custom.
        /// </summary>
        private static Phone ExtractPhoneNumber (Android.Database.ICursor cursor)
        {
            return new Phone () {
                Number = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Phone.Number)),
                Type = (Android.Provider.PhoneDataKind)cursor.GetInt (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type)),
                Label = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Label))
            };
        }
        /// <summary>
        /// Built the same way as a phone, with the provider's integer type code cast to
        /// EmailDataKind.
        /// </summary>
        private static Email ExtractEmail (Android.Database.ICursor cursor)
        {
            return new Email () {
                Address = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Email.Address)),
                Type = (Android.Provider.EmailDataKind)cursor.GetInt (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type)),
                Label = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.Email.InterfaceConsts.Label))
            };
        }
        /// <summary>
        /// Only the listed columns are read, so POBox and Neighborhood stay null on addresses built
        /// here.
        /// </summary>
        private static Address ExtractAddress (Android.Database.ICursor cursor)
        {
            return new Address () {
                FormattedAddress = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.FormattedAddress)),
                Type = (Android.Provider.AddressDataKind)cursor.GetInt (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type)),
                Label = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Label)),
                City = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.City)),
                Street = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.Street)),
                Region = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.Region)),
                Postcode = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.Postcode)),
                Country = cursor.GetString (cursor.GetColumnIndex (ContactsContract.CommonDataKinds.StructuredPostal.Country))
            };
        }
        #endregion Contact Selection/ loading from device
        
        #region helper structs
        /// <summary>
        /// Plain holder for the name columns read by ExtractContactName.
        /// </summary>
        public class StructuredName
        {
            public string DisplayName { get; set; }
            public string DisplayNamePrimary { get; set; }
            public string DisplayNameAlt{ get; set; }
            public string GivenName { get; set; }
            public string FamilyName { get; set; }
            public string MiddleName { get; set; }
            public string Prefix { get; set; }
            public string Suffix { get; set; }
        }

        /// <summary>
        /// One phone row. IsSavvyNumber, ParsedNumber and Rate are not set by WithContactId and
        /// stay null until other code assigns them.
        /// </summary>
        public class Phone
        {
            public bool? IsSavvyNumber { get; set; }
            public string Number { get; set; }
            public Android.Provider.PhoneDataKind Type { get; set; }
            public string Label { get; set; }

            public PhoneNumbers.PhoneNumber ParsedNumber { get; set; }
            public int? Rate { get; set; }

        	/// <summary>
        	/// Delegates to Android's type-label lookup, which gives the localized name for a
        	/// standard type and the stored Label text for a custom one.
        	/// </summary>
        	public String GetLocalizedLabel(Android.Content.Res.Resources r)
			{
				return ContactsPhone.GetTypeLabel(r, Type, Label);
			}
		}

		public class Email
		{
			public String Address { get; set; }
			public Android.Provider.EmailDataKind Type { get; set; }
			public String Label { get; set; }

			/// <summary>
			/// Same lookup as Phone.GetLocalizedLabel, using the email type table.
			/// </summary>
			public String GetLocalizedLabel(Android.Content.Res.Resources r)
			{
				return ContactsEmail.GetTypeLabel(r, Type, Label);
			}
		}

		public class Address
		{
			public String FormattedAddress { get; set; }
			public Android.Provider.AddressDataKind Type { get; set; }
			public String Label { get; set; }
			public String Street { get; set; }
			public String POBox { get; set; }
			public String Neighborhood { get; set; }
			public String City { get; set; }
			public String Region { get; set; }
			public String Postcode { get; set; }
			public String Country { get; set; }

			public String GetLocalizedLabel(Android.Content.Res.Resources r)
			{
				// Same lookup as Phone.GetLocalizedLabel, using the postal address type table.
				return ContactsPostal.GetTypeLabel(r, Type, Label);
			}
		}

        #endregion helpers
    }
}
