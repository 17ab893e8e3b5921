// Part of the host: the system's content providers behind the phone's ContentResolver.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Database;
using Android.Provider;
using Uri = Android.Net.Uri;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        readonly object _resolverLock = new object();
        ContentResolver _contentResolver;

        public ContentResolver ContentResolver
        {
            get { lock (_resolverLock) return _contentResolver ?? (_contentResolver = Providers.CreateResolver(DataPath)); }
        }
    }

    public static class Providers
    {
        /// <summary>A resolver with the system's providers, keeping their data under dataPath (the phone's DataPath).</summary>
        public static ContentResolver CreateResolver(string dataPath)
        {
            Directory.CreateDirectory(dataPath);
            var resolver = new ContentResolver();
            // Only the contacts provider is registered; a device also serves other system
            // authorities, such as media and settings, that this resolver is not given.
            resolver.AddProvider(ContactsContract.Authority, new ContactsProvider(dataPath));
            return resolver;
        }

        /// <summary>Inserts a raw contact and its data rows through the resolver, so observers hear of it.</summary>
        public static long AddContact(ContentResolver cr, string name, IEnumerable<(PhoneDataKind type, string number)> phones, IEnumerable<string> emails, IEnumerable<string> addresses, bool starred = false)
        {
            var raw = new ContentValues();
            raw.Put(ContactsContract.Contacts.InterfaceConsts.Starred, starred);
            long id = long.Parse(cr.Insert(ContactsContract.RawContacts.ContentUri, raw).LastPathSegment);

            void AddData(string mimetype, params (string key, object value)[] fields)
            {
                var values = new ContentValues();
                values.Put(ContactsContract.Data.InterfaceConsts.RawContactId, id);
                values.Put(ContactsContract.Data.InterfaceConsts.Mimetype, mimetype);
                foreach (var (key, value) in fields)
                    if (value is int i) values.Put(key, i); else values.Put(key, (string)value);
                cr.Insert(ContactsContract.Data.ContentUri, values);
            }

            if (!string.IsNullOrEmpty(name))
                AddData(ContactsContract.CommonDataKinds.StructuredName.ContentItemType, (ContactsContract.CommonDataKinds.StructuredName.DisplayName, name));
            foreach (var (type, number) in phones ?? new (PhoneDataKind, string)[0])
                AddData(ContactsContract.CommonDataKinds.Phone.ContentItemType, (ContactsContract.CommonDataKinds.Phone.Number, number), (ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type, (int)type));
            foreach (var email in emails ?? new string[0])
                AddData(ContactsContract.CommonDataKinds.Email.ContentItemType, (ContactsContract.CommonDataKinds.Email.Address, email), (ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type, (int)EmailDataKind.Home));
            foreach (var address in addresses ?? new string[0])
                AddData(ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType, (ContactsContract.CommonDataKinds.StructuredPostal.FormattedAddress, address), (ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type, (int)AddressDataKind.Home));
            return id;
        }
    }

    /// <summary>What a system content provider answers; the resolver routes to it by authority.</summary>
    internal abstract class HostProvider
    {
        internal ContentResolver Resolver { get; set; }
        public abstract ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
        public abstract Uri Insert(Uri uri, ContentValues values);
        public abstract int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs);
        public abstract int Delete(Uri uri, string selection, string[] selectionArgs);
        public abstract Stream OpenInputStream(Uri uri);
    }
}
