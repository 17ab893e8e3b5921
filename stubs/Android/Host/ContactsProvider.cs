// Stand-in for Android's contacts provider: contacts, raw contacts, data, filter and phone lookup in its own SQLite file (contacts2.db).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Database;
using Android.Provider;
using SQLitePCL;
using Uri = Android.Net.Uri;

namespace AndroidHost
{
    internal sealed class ContactsProvider : HostProvider
    {
        const string PhotoType = "vnd.android.cursor.item/photo";
        const long NameTypeId = 3, PhoneTypeId = 2, EmailTypeId = 1, PhotoTypeId = 5;
        static readonly string[] FixedMimetypes = {
            ContactsContract.CommonDataKinds.Email.ContentItemType, ContactsContract.CommonDataKinds.Phone.ContentItemType,
            ContactsContract.CommonDataKinds.StructuredName.ContentItemType, ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType, PhotoType };
        static readonly string DataColumns = string.Join(", ", Enumerable.Range(1, 15).Select(i => "data.data" + i + " AS data" + i));

        /// <summary>
        /// Tables hold only the columns listed here: raw_contacts has no account_name or
        /// account_type columns, unlike Android's, so selections naming them fail.
        /// </summary>
        static readonly string[] Schema = {
            "CREATE TABLE IF NOT EXISTS raw_contacts (_id INTEGER PRIMARY KEY AUTOINCREMENT, contact_id INTEGER, starred INTEGER NOT NULL DEFAULT 0, deleted INTEGER NOT NULL DEFAULT 0)",
            "CREATE TABLE IF NOT EXISTS contacts (_id INTEGER PRIMARY KEY, name_raw_contact_id INTEGER, display_name TEXT, display_name_alt TEXT, photo_uri TEXT, photo_thumb_uri TEXT, starred INTEGER NOT NULL DEFAULT 0, has_phone_number INTEGER NOT NULL DEFAULT 0, phonebook_label TEXT, lookup TEXT)",
            "CREATE TABLE IF NOT EXISTS mimetypes (_id INTEGER PRIMARY KEY, mimetype TEXT NOT NULL UNIQUE)",
            "CREATE TABLE IF NOT EXISTS data (_id INTEGER PRIMARY KEY AUTOINCREMENT, raw_contact_id INTEGER NOT NULL, mimetype_id INTEGER NOT NULL, is_primary INTEGER NOT NULL DEFAULT 0, "
                + string.Join(", ", Enumerable.Range(1, 15).Select(i => "data" + i + " TEXT")) + ")",
            "CREATE INDEX IF NOT EXISTS data_raw_contact_id ON data (raw_contact_id)",
            "CREATE VIEW IF NOT EXISTS view_data AS SELECT data._id AS _id, raw_contacts.contact_id AS contact_id, data.raw_contact_id AS raw_contact_id, "
                + "mimetypes.mimetype AS mimetype, data.mimetype_id AS mimetype_id, data.is_primary AS is_primary, " + DataColumns + ", "
                + "contacts.display_name AS display_name, contacts.display_name_alt AS display_name_alt, contacts.photo_uri AS photo_uri, "
                + "contacts.photo_thumb_uri AS photo_thumb_uri, contacts.starred AS starred "
                + "FROM data JOIN mimetypes ON mimetypes._id = data.mimetype_id JOIN raw_contacts ON raw_contacts._id = data.raw_contact_id "
                + "JOIN contacts ON contacts._id = raw_contacts.contact_id",
        };

        readonly object _lock = new object();
        readonly SQLite.SQLiteConnection _connection;
        readonly string _photoDir;

        internal ContactsProvider(string dataPath)
        {
            _photoDir = Path.Combine(dataPath, "contact_photos");
            Directory.CreateDirectory(_photoDir);
            _connection = new SQLite.SQLiteConnection(Path.Combine(dataPath, "contacts2.db"));
            raw.sqlite3_create_collation(Db, "LOCALIZED", null, CompareLocalized);
            raw.sqlite3_create_function(Db, "PHONE_NUMBERS_EQUAL", 2, null, PhoneNumbersEqualFunction);
            foreach (var sql in Schema) Exec(sql);
            for (int i = 0; i < FixedMimetypes.Length; i++)
                Exec("INSERT OR IGNORE INTO mimetypes (_id, mimetype) VALUES (?, ?)", i + 1, FixedMimetypes[i]);
        }

        sqlite3 Db => _connection.Handle;

        // ---- the provider's URIs

        public override ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var seg = uri.PathSegments;
            string source, where = null;
            var args = new List<object>();
            switch (Match(uri))
            {
                case "contacts": source = "contacts"; break;
                case "contacts/#": source = "contacts"; where = "_id = " + long.Parse(seg[1]); break;
                case "contacts/filter":
                    source = "contacts";
                    lock (_lock) where = "_id IN (" + string.Join(",", FilterIds(seg.Count > 2 ? seg[2] : null)) + ")";
                    break;
                case "data": source = "view_data"; break;
                case "data/#": source = "view_data"; where = "_id = " + long.Parse(seg[1]); break;
                case "raw_contacts": source = "raw_contacts"; break;
                case "raw_contacts/#": source = "raw_contacts"; where = "_id = " + long.Parse(seg[1]); break;
                case "phone_lookup/*":
                    // Only _id, display_name, number, type and label can be selected from a phone
                    // lookup here; Android's PhoneLookup also offers columns such as lookup and
                    // photo_uri.
                    source = "(SELECT contact_id AS _id, display_name, data1 AS number, data2 AS type, data3 AS label FROM view_data "
                        + "WHERE mimetype_id = " + PhoneTypeId + " AND PHONE_NUMBERS_EQUAL(data1, ?))";
                    args.Add(seg[1]);
                    break;
                default: throw new ArgumentException("Unknown URI " + uri);
            }
            var sql = new StringBuilder("SELECT ").Append(projection == null || projection.Length == 0 ? "*" : string.Join(", ", projection)).Append(" FROM ").Append(source);
            sql.Append(Where(where, selection));
            if (!string.IsNullOrWhiteSpace(sortOrder)) sql.Append(" ORDER BY ").Append(sortOrder);
            args.AddRange(selectionArgs ?? new string[0]);
            lock (_lock) return Read(sql.ToString(), args.ToArray());
        }

        public override Uri Insert(Uri uri, ContentValues values)
        {
            Uri result;
            lock (_lock)
                switch (Match(uri))
                {
                    case "raw_contacts": result = Uri.WithAppendedPath(ContactsContract.RawContacts.ContentUri, InTransaction(() => InsertRawContact(values)).ToString()); break;
                    case "data": result = Uri.WithAppendedPath(ContactsContract.Data.ContentUri, InTransaction(() => InsertData(values)).ToString()); break;
                    case "contacts": throw new NotSupportedException("Aggregate contacts are created automatically");
                    default: throw new ArgumentException("Unknown URI " + uri);
                }
            Changed();
            return result;
        }

        public override int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs)
        {
            var seg = uri.PathSegments;
            int count;
            lock (_lock)
                switch (Match(uri))
                {
                    case "contacts":
                    case "contacts/#":
                    case "raw_contacts":
                    case "raw_contacts/#":
                        // Of a contact only its options change here (starred), as on Android.
                        var contactIds = Ids(seg[0] == "contacts" ? "_id" : "contact_id", seg[0], IdWhere(seg), selection, selectionArgs);
                        // Only starred is applied; other contact options Android lets callers
                        // change, such as custom_ringtone and send_to_voicemail, are ignored, yet
                        // the count still reports every matched contact.
                        if (values.ContainsKey("starred"))
                            InTransaction(() => {
                                foreach (var id in contactIds)
                                {
                                    Exec("UPDATE contacts SET starred = ? WHERE _id = ?", values.Get("starred"), id);
                                    Exec("UPDATE raw_contacts SET starred = ? WHERE contact_id = ?", values.Get("starred"), id);
                                }
                                return 0L;
                            });
                        count = contactIds.Count;
                        break;
                    case "data":
                    case "data/#":
                        count = (int)InTransaction(() => UpdateData(values, Ids("_id", "view_data", IdWhere(seg), selection, selectionArgs)));
                        break;
                    default: throw new ArgumentException("Unknown URI " + uri);
                }
            if (count > 0) Changed();
            return count;
        }

        public override int Delete(Uri uri, string selection, string[] selectionArgs)
        {
            var seg = uri.PathSegments;
            int count;
            lock (_lock)
                switch (Match(uri))
                {
                    case "contacts":
                    case "contacts/#":
                    case "raw_contacts":
                    case "raw_contacts/#":
                        var contactIds = Ids(seg[0] == "contacts" ? "_id" : "contact_id", seg[0], IdWhere(seg), selection, selectionArgs);
                        InTransaction(() => {
                            foreach (var id in contactIds)
                            {
                                Exec("DELETE FROM data WHERE raw_contact_id IN (SELECT _id FROM raw_contacts WHERE contact_id = ?)", id);
                                Exec("DELETE FROM raw_contacts WHERE contact_id = ?", id);
                                Exec("DELETE FROM contacts WHERE _id = ?", id);
                                File.Delete(PhotoPath(id));
                            }
                            return 0L;
                        });
                        count = contactIds.Count;
                        break;
                    case "data":
                    case "data/#":
                        count = (int)InTransaction(() => DeleteData(Ids("_id", "view_data", IdWhere(seg), selection, selectionArgs)));
                        break;
                    default: throw new ArgumentException("Unknown URI " + uri);
                }
            if (count > 0) Changed();
            return count;
        }

        /// <summary>content://com.android.contacts/contacts/ID/photo: the contact's photo file.</summary>
        public override Stream OpenInputStream(Uri uri)
        {
            var seg = uri.PathSegments;
            if (seg.Count == 3 && seg[0] == "contacts" && long.TryParse(seg[1], out var id) && seg[2] == "photo" && File.Exists(PhotoPath(id)))
                return File.OpenRead(PhotoPath(id));
            throw new FileNotFoundException("No photo at " + uri);
        }

        static string Match(Uri uri)
        {
            var seg = uri.PathSegments;
            if (seg.Count == 0) return null;
            if (seg.Count == 1) return seg[0];
            if (seg[0] == "contacts" && seg[1] == "filter" && seg.Count <= 3) return "contacts/filter";
            if (seg[0] == "phone_lookup" && seg.Count == 2) return "phone_lookup/*";
            return seg.Count == 2 && long.TryParse(seg[1], out _) ? seg[0] + "/#" : null;
        }

        static string IdWhere(IList<string> seg) => seg.Count == 2 ? "_id = " + long.Parse(seg[1]) : null;

        static string Where(string where, string selection)
        {
            var parts = new[] { where, selection }.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => "(" + s + ")").ToList();
            return parts.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", parts);
        }

        /// <summary>Android's provider tells everyone watching its authority after any change.</summary>
        void Changed() => Resolver?.NotifyChange(ContactsContract.AuthorityUri, null);

        // ---- writes

        long InsertRawContact(ContentValues values)
        {
            var starred = values.Get("starred") ?? 0;
            Exec("INSERT INTO raw_contacts (starred) VALUES (?)", starred);
            long id = raw.sqlite3_last_insert_rowid(Db);
            // Each raw contact becomes its own contact with the same _id; Android aggregates raw
            // contacts with matching names or numbers into one contact, whose _id generally
            // differs from the raw contact's.
            Exec("UPDATE raw_contacts SET contact_id = ? WHERE _id = ?", id, id);
            Exec("INSERT INTO contacts (_id, name_raw_contact_id, starred, lookup) VALUES (?, ?, ?, ?)", id, id, starred, "0r" + id);
            RefreshContact(id);
            return id;
        }

        long InsertData(ContentValues values)
        {
            var columns = Columns(values);
            if (!columns.TryGetValue("raw_contact_id", out var rawId) || rawId == null)
                throw new ArgumentException("raw_contact_id is required");
            long contactId = Scalar("SELECT contact_id FROM raw_contacts WHERE _id = ?", rawId) ?? throw new ArgumentException("No raw contact " + rawId);
            if (!(columns.TryGetValue("mimetype", out var mimetype) && mimetype is string))
                throw new ArgumentException("mimetype is required");
            columns.Remove("mimetype");
            long typeId = MimetypeId((string)mimetype);
            columns["mimetype_id"] = typeId;
            SavePhoto(contactId, typeId, columns);
            Exec("INSERT INTO data (" + string.Join(", ", columns.Keys.Select(Quote)) + ") VALUES (" + string.Join(", ", columns.Keys.Select(_ => "?")) + ")", columns.Values.ToArray());
            long id = raw.sqlite3_last_insert_rowid(Db);
            if (typeId == NameTypeId) CompleteName(id, columns);
            RefreshContact(contactId);
            return id;
        }

        long UpdateData(ContentValues values, List<long> ids)
        {
            var touched = new HashSet<long>();
            foreach (var id in ids)
            {
                var columns = Columns(values);
                if (columns.TryGetValue("mimetype", out var mimetype))
                {
                    columns.Remove("mimetype");
                    columns["mimetype_id"] = MimetypeId((string)mimetype);
                }
                touched.Add(ContactOfData(id));
                long typeId = columns.TryGetValue("mimetype_id", out var t) ? (long)t : Scalar("SELECT mimetype_id FROM data WHERE _id = ?", id).Value;
                SavePhoto(ContactOfData(id), typeId, columns);
                if (columns.Count > 0)
                    Exec("UPDATE data SET " + string.Join(", ", columns.Keys.Select(k => Quote(k) + " = ?")) + " WHERE _id = ?", columns.Values.Append(id).ToArray());
                if (typeId == NameTypeId) CompleteName(id, columns);
                touched.Add(ContactOfData(id));
            }
            foreach (var contactId in touched) RefreshContact(contactId);
            return ids.Count;
        }

        long DeleteData(List<long> ids)
        {
            var touched = new HashSet<long>();
            foreach (var id in ids)
            {
                long contactId = ContactOfData(id);
                if (Scalar("SELECT mimetype_id FROM data WHERE _id = ?", id) == PhotoTypeId) File.Delete(PhotoPath(contactId));
                Exec("DELETE FROM data WHERE _id = ?", id);
                touched.Add(contactId);
            }
            foreach (var contactId in touched) RefreshContact(contactId);
            return ids.Count;
        }

        long ContactOfData(long dataId) => Scalar("SELECT contact_id FROM view_data WHERE _id = ?", dataId) ?? -1;

        /// <summary>A photo row's image (data15) is kept as the contact's photo file, not in the table.</summary>
        void SavePhoto(long contactId, long typeId, Dictionary<string, object> columns)
        {
            if (typeId != PhotoTypeId || !columns.TryGetValue("data15", out var image)) return;
            if (image is byte[] bytes) File.WriteAllBytes(PhotoPath(contactId), bytes);
            else File.Delete(PhotoPath(contactId));
            // The row keeps null in data15 here; Android stores the thumbnail bytes in data15, so
            // reading that column returns the image.
            columns["data15"] = null;
        }

        string PhotoPath(long contactId) => Path.Combine(_photoDir, contactId.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// As Android's name splitter: a name row written with only its display name (data1) gets
        /// given and family names; one written with only parts gets its display name.
        /// </summary>
        void CompleteName(long dataId, Dictionary<string, object> written)
        {
            bool wroteParts = Enumerable.Range(2, 5).Any(i => written.ContainsKey("data" + i));
            bool wroteName = written.ContainsKey("data1");
            var row = Read("SELECT data1, data2, data3, data4, data5, data6 FROM data WHERE _id = ?", dataId);
            row.MoveToFirst();
            if (wroteName && !wroteParts)
            {
                var words = (row.GetString(0) ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Everything before the last word becomes the given name and the last word the
                // family name; Android's splitter also recognises prefixes, middle names and
                // suffixes, which this leaves null.
                string given = words.Length > 1 ? string.Join(" ", words.Take(words.Length - 1)) : words.FirstOrDefault();
                string family = words.Length > 1 ? words.Last() : null;
                Exec("UPDATE data SET data2 = ?, data3 = ?, data4 = NULL, data5 = NULL, data6 = NULL WHERE _id = ?", given, family, dataId);
            }
            else if (wroteParts && !wroteName)
            {
                var parts = new[] { 3, 1, 4, 2, 5 }.Select(row.GetString).Where(s => !string.IsNullOrWhiteSpace(s)).ToList(); // prefix given middle family suffix
                Exec("UPDATE data SET data1 = ? WHERE _id = ?", parts.Count == 0 ? null : string.Join(" ", parts), dataId);
            }
        }

        /// <summary>Recomputes what the contacts table derives from the contact's data rows.</summary>
        void RefreshContact(long contactId)
        {
            string display = null, alt = null;
            var name = Read("SELECT data1, data2, data3, data5 FROM data WHERE raw_contact_id = ? AND mimetype_id = ? ORDER BY is_primary DESC, _id", contactId, NameTypeId);
            if (name.MoveToFirst() && !string.IsNullOrWhiteSpace(name.GetString(0)))
            {
                display = name.GetString(0);
                string given = string.Join(" ", new[] { name.GetString(1), name.GetString(3) }.Where(s => !string.IsNullOrWhiteSpace(s)));
                string family = name.GetString(2);
                alt = string.IsNullOrWhiteSpace(family) ? display : given.Length == 0 ? family : family + ", " + given;
            }
            else
            {
                // No name: Android shows the phone number, else the e-mail address.
                foreach (var typeId in new[] { PhoneTypeId, EmailTypeId })
                {
                    // Nickname and organization rows, which Android prefers to a phone number or
                    // e-mail address when there is no structured name, are not consulted here.
                    var row = Read("SELECT data1 FROM data WHERE raw_contact_id = ? AND mimetype_id = ? AND data1 IS NOT NULL AND data1 != '' ORDER BY is_primary DESC, _id", contactId, typeId);
                    if (row.MoveToFirst()) { display = alt = row.GetString(0); break; }
                }
            }
            bool hasPhone = Scalar("SELECT COUNT(*) FROM data WHERE raw_contact_id = ? AND mimetype_id = ?", contactId, PhoneTypeId) > 0;
            // photo_uri and photo_thumb_uri get the same URI here; Android may point photo_uri at
            // a separate display-photo URI for a full-size image.
            string photo = File.Exists(PhotoPath(contactId)) ? "content://com.android.contacts/contacts/" + contactId + "/photo" : null;
            Exec("UPDATE contacts SET display_name = ?, display_name_alt = ?, phonebook_label = ?, has_phone_number = ?, photo_uri = ?, photo_thumb_uri = ? WHERE _id = ?",
                display, alt, PhonebookLabel(display), hasPhone ? 1 : 0, photo, photo, contactId);
        }

        /// <summary>The index letter: the first letter upper-case without accents, "#" for anything else.</summary>
        static string PhonebookLabel(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            char first = name.Trim().Normalize(NormalizationForm.FormD)[0];
            // Android chooses index labels per script and locale, so non-Latin names can get other
            // labels than this single upper-cased letter.
            return char.IsLetter(first) ? char.ToUpper(first, CultureInfo.CurrentCulture).ToString() : "#";
        }

        long MimetypeId(string mimetype)
        {
            var id = Scalar("SELECT _id FROM mimetypes WHERE mimetype = ?", mimetype);
            if (id != null) return id.Value;
            Exec("INSERT INTO mimetypes (mimetype) VALUES (?)", mimetype);
            return raw.sqlite3_last_insert_rowid(Db);
        }

        static Dictionary<string, object> Columns(ContentValues values) => values.KeySet().ToDictionary(k => k, k => values.Get(k));
        static string Quote(string column) => "\"" + column.Replace("\"", "\"\"") + "\"";

        // ---- contacts/filter/TEXT

        /// <summary>Contacts with a name word starting with each typed word, or a number holding the typed digits.</summary>
        List<long> FilterIds(string text)
        {
            var ids = new List<long>();
            var tokens = Regex.Split(text ?? string.Empty, @"[^\p{L}\p{N}]+").Where(t => t.Length > 0).ToList();
            if (tokens.Count == 0) return ids;
            var contacts = Read("SELECT _id, display_name FROM contacts");
            while (contacts.MoveToNext())
            {
                var words = Regex.Split(contacts.GetString(1) ?? string.Empty, @"[^\p{L}\p{N}]+");
                if (tokens.All(t => words.Any(w => w.StartsWith(t, StringComparison.CurrentCultureIgnoreCase))))
                    ids.Add(contacts.GetLong(0));
            }
            string digits = new string(text.Where(char.IsDigit).ToArray());
            if (digits.Length > 0 && !text.Any(char.IsLetter))
            {
                var phones = Read("SELECT contact_id, data1 FROM view_data WHERE mimetype_id = ?", PhoneTypeId);
                while (phones.MoveToNext())
                    if (new string((phones.GetString(1) ?? string.Empty).Where(char.IsDigit).ToArray()).Contains(digits) && !ids.Contains(phones.GetLong(0)))
                        ids.Add(phones.GetLong(0));
            }
            return ids;
        }

        // ---- PHONE_NUMBERS_EQUAL, as Android's loose comparison

        /// <summary>
        /// Compares digits from the end, ignoring formatting: equal when all digits agree, or when at
        /// least 7 trailing digits agree and what is left is nothing, an international prefix on both
        /// sides, or a trunk prefix ("0") against an international prefix with country code.
        /// </summary>
        internal static bool PhoneNumbersEqual(string a, string b)
        {
            if (a == null || b == null) return false;
            string da = Dialable(a), db = Dialable(b);
            if (da == db) return da.Length > 0;
            int ia = da.Length - 1, ib = db.Length - 1, matched = 0;
            while (ia >= 0 && ib >= 0 && da[ia] != '+' && da[ia] == db[ib]) { ia--; ib--; matched++; }
            string restA = da.Substring(0, ia + 1), restB = db.Substring(0, ib + 1);
            if (matched < 7) return false;
            if (restA.Length == 0 || restB.Length == 0) return true;
            return (IntlPrefix(restA) && IntlPrefix(restB)) || (restA == "0" && IntlPrefixAndCc(restB)) || (IntlPrefixAndCc(restA) && restB == "0");
        }

        static string Dialable(string number) => new string(number.Where(c => char.IsDigit(c) || c == '+').ToArray());
        static bool IntlPrefix(string s) => s == "+" || s == "00" || s == "011";
        static bool IntlPrefixAndCc(string s) => Regex.IsMatch(s, @"^(\+|00|011)?[1-9][0-9]{0,2}$");

        static void PhoneNumbersEqualFunction(sqlite3_context ctx, object state, sqlite3_value[] args) =>
            raw.sqlite3_result_int(ctx, PhoneNumbersEqual(Text(args[0]), Text(args[1])) ? 1 : 0);

        static string Text(sqlite3_value value) => raw.sqlite3_value_type(value) == raw.SQLITE_NULL ? null : raw.sqlite3_value_text(value).utf8_to_string();

        static int CompareLocalized(object state, string a, string b) => CultureInfo.CurrentCulture.CompareInfo.Compare(a, b, CompareOptions.IgnoreCase);

        // ---- SQLite through SQLitePCL.raw (callers hold _lock)

        long InTransaction(Func<long> work)
        {
            long result = 0;
            _connection.RunInTransaction(() => result = work());
            return result;
        }

        sqlite3_stmt Prepare(string sql, object[] args)
        {
            if (raw.sqlite3_prepare_v2(Db, sql, out var stmt) != raw.SQLITE_OK)
                throw new Android.Database.Sqlite.SQLiteException(raw.sqlite3_errmsg(Db).utf8_to_string() + ", while compiling: " + sql);
            for (int i = 0; i < args.Length; i++)
            {
                int n = i + 1;
                switch (args[i])
                {
                    case null: raw.sqlite3_bind_null(stmt, n); break;
                    case string s: raw.sqlite3_bind_text(stmt, n, s); break;
                    case byte[] bytes: raw.sqlite3_bind_blob(stmt, n, bytes); break;
                    case bool b: raw.sqlite3_bind_int64(stmt, n, b ? 1 : 0); break;
                    case double d: raw.sqlite3_bind_double(stmt, n, d); break;
                    case float f: raw.sqlite3_bind_double(stmt, n, f); break;
                    default: raw.sqlite3_bind_int64(stmt, n, Convert.ToInt64(args[i], CultureInfo.InvariantCulture)); break;
                }
            }
            return stmt;
        }

        int Exec(string sql, params object[] args)
        {
            var stmt = Prepare(sql, args);
            try
            {
                if (raw.sqlite3_step(stmt) != raw.SQLITE_DONE)
                    throw new Android.Database.Sqlite.SQLiteException(raw.sqlite3_errmsg(Db).utf8_to_string() + ": " + sql);
                return raw.sqlite3_changes(Db);
            }
            finally { raw.sqlite3_finalize(stmt); }
        }

        /// <summary>Runs a query and keeps its rows: integers as long, reals as double, text, blobs, nulls.</summary>
        MatrixCursor Read(string sql, params object[] args)
        {
            var stmt = Prepare(sql, args);
            try
            {
                int count = raw.sqlite3_column_count(stmt);
                var cursor = new MatrixCursor(Enumerable.Range(0, count).Select(i => raw.sqlite3_column_name(stmt, i).utf8_to_string()).ToArray()) { FromQuery = true };
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                    cursor.AddRow(Enumerable.Range(0, count).Select(i => {
                        switch (raw.sqlite3_column_type(stmt, i))
                        {
                            case raw.SQLITE_INTEGER: return (object)raw.sqlite3_column_int64(stmt, i);
                            case raw.SQLITE_FLOAT: return (object)raw.sqlite3_column_double(stmt, i);
                            case raw.SQLITE_TEXT: return (object)raw.sqlite3_column_text(stmt, i).utf8_to_string();
                            case raw.SQLITE_BLOB: return (object)raw.sqlite3_column_blob(stmt, i).ToArray();
                            default: return (object)null;
                        }
                    }).ToArray());
                if (rc != raw.SQLITE_DONE)
                    throw new Android.Database.Sqlite.SQLiteException(raw.sqlite3_errmsg(Db).utf8_to_string() + ": " + sql);
                return cursor;
            }
            finally { raw.sqlite3_finalize(stmt); }
        }

        long? Scalar(string sql, params object[] args)
        {
            var cursor = Read(sql, args);
            return cursor.MoveToFirst() && !cursor.IsNull(0) ? cursor.GetLong(0) : (long?)null;
        }

        List<long> Ids(string column, string table, string where, string selection, string[] selectionArgs)
        {
            var cursor = Read("SELECT " + column + " FROM " + table + Where(where, selection), (selectionArgs ?? new string[0]).Cast<object>().ToArray());
            var ids = new List<long>();
            while (cursor.MoveToNext()) ids.Add(cursor.GetLong(0));
            return ids;
        }
    }
}
