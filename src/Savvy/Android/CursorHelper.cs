/*
 * Turns contact cursors into lists of string rows, filters and sorts those rows in memory, and
 * builds a MatrixCursor from them again. CreateCursorWithFilter ties these steps together. It
 * copies rows out of the source cursor in reverse order and drops rows by the app-user filter. It
 * then sorts by one column if asked and writes the rows into a new cursor with the source's column
 * names. FilterSelectWithContactFilter gives a SQL selection string for a search filter, and
 * CreateContactByCursor adds the contact at a cursor's current row to the shared address book.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Database;
using Android.Database.Sqlite;

using GenesisAndroid;
using GenesisShared;

namespace Savvy.Android
{
    public static class CursorHelper
    {
        /// <summary>
        /// Filters the selected with contact filter.
        /// </summary>
        /// <returns>The selected with contact filter.</returns>
        /// <param name="filter">Filter.</param>
        public static string FilterSelectWithContactFilter(ContactListFilters filter)
        {
            // AllFavorites leaves the selection null, which sets no condition; every other filter
            // requires a non-empty display name.
            string filterSelect = null;           
            switch (filter.SearchFilters)
            {
                case ContactListFilters.SearchFilter.All:
                    filterSelect ="((display_name NOTNULL) AND (display_name!=''))";
                    break;
                case ContactListFilters.SearchFilter.WithEmail:
                    // Keeps contacts whose raw contact has a data row of mimetype id 1 with data1
                    // set.
                    filterSelect = "((display_name NOTNULL) AND (display_name!='') AND ( name_raw_contact_id in (select raw_contact_id from data where data1 is not null and mimetype_id =1 )))";
                    break;
                case ContactListFilters.SearchFilter.WithPhone:
                    filterSelect = "((display_name NOTNULL) AND (has_phone_number=1) AND (display_name!=''))";
                    break;
                case ContactListFilters.SearchFilter.AllFavorites:
                    break;
            }
            return filterSelect;
        
        }

        public static void CreateContactByCursor(ICursor cursor)
        {
            // A row without an _id column, or with a negative id, adds nothing.
            int IdentifierIndex = cursor.GetColumnIndex("_id");
            if (IdentifierIndex <0)
                return;
            long contactId = cursor.GetLong(IdentifierIndex);
            if (contactId < 0)
                return;
            var contact = C3Contact.WithContactId(contactId);
            if (contact != null)
            {
                // IndexOf uses the list's equality, so the contact is added only when no equal
                // contact is already there.
                var key = StateHub.Instance.AddressBook.AllContacts.IndexOf(contact);
                if (key == -1)
                {
                    StateHub.Instance.AddressBook.AllContacts.Add(contact);
                }
            }
        }

        /// <summary>
        /// Gets the cursor row data.
        /// </summary>
        /// <returns>The cursor row data.</returns>
        /// <param name="cursor">Cursor.</param>
        public static string[] GetCursorRowData(ICursor cursor)
        {
            // Every column is read as a string, in column order.
            string[] res = new string[cursor.ColumnCount];
            for (int i = 0; i < cursor.ColumnCount; i++)
            {
                res[i] = cursor.GetString(i);
            }
            return res;

        }

        /// <summary>
        /// Copies the cursor's rows to a list.
        /// </summary>
        /// <returns>The cursor's rows.</returns>
        /// <param name="cursor">Cursor.</param>
        public static List<string[]> CopyCursorDataToList(ICursor cursor)
        {
            List<string[]> result = new List<string[]>();
            if (cursor != null)
            {
                // Moving past the last row and stepping back reads the rows from last to first, so
                // rows A, B, C come out as C, B, A; the cursor ends before its first row.
                cursor.MoveToPosition(cursor.Count);
                while (cursor.MoveToPrevious())
                {
                    result.Add(GetCursorRowData(cursor));
                }
            }
            return result;
        }


        /// <summary>
        /// Converts to java object.
        /// </summary>
        /// <returns>The to java object.</returns>
        /// <param name="source">Source.</param>
        public static Java.Lang.Object[] ConvertToJavaObject(string[] source)
        {
            Java.Lang.Object[] temp = new Java.Lang.Object[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                // Each string converts implicitly to a Java string object.
                temp[i] = source[i];
            }
            return temp;

        }

        /// <summary>
        /// Res the order cursor datas.
        /// </summary>
        /// <returns>The order cursor datas.</returns>
        /// <param name="cursorDatas">Cursor datas.</param>
        /// <param name="orderby_columnIndex">Orderby column index.</param>
        /// <param name="label_index">Label index.</param>
        public static List<string[]> ReOrderCursorDatas(List<string[]> cursorDatas, int orderby_columnIndex, int label_index)
        {
            if (cursorDatas == null)
                return null;
            // A first row with fewer cells than the column index gives null; otherwise the rows
            // are sorted ascending by that column's string value, and rows with equal values keep
            // their order.
            if (cursorDatas.Count > 0 && cursorDatas[0].Length < orderby_columnIndex)
                return null;
             return  (from op in cursorDatas orderby op[orderby_columnIndex] select op).ToList<string[]>();
        }

          
        /// <summary>
        /// Creates the cursor by data.
        /// </summary>
        /// <returns>The cursor by data.</returns>
        /// <param name="cursorDatas">Cursor datas.</param>
        /// <param name="columnNames">Column names.</param>
        public static MatrixCursor CreateCursorByData(List<string[]> cursorDatas, string[] columnNames)
        {
            var reTemp = new MatrixCursor(columnNames);
            // Rows keep the list's order, and each must have as many cells as there are column
            // names.
            foreach (var data in cursorDatas)
            {
                reTemp.MoveToPosition(-1);
                reTemp.AddRow(ConvertToJavaObject(data));
            }
            return reTemp;

        }

        /// <summary>
        /// Creates the cursor with filter.
        /// </summary>
        /// <returns>The cursor with filter.</returns>
        /// <param name="cursor">Cursor.</param>
        /// <param name="filter">Filter.</param>
        public static MatrixCursor CreateCursorWithFilter(ICursor cursor, ContactListFilters filter,ref List<string[]> contactDataList, int? reorderIndex = null)
        {
            if (cursor == null)
                return null;
            // The ref list receives the filtered and sorted rows, so the caller holds the same
            // data as the returned cursor.
            contactDataList = new List<string[]>();
            contactDataList = CopyCursorDataToList(cursor);
            // Rows are removed in place before any sorting.
            FindUserData(contactDataList, filter.ContactFilter);
            if (reorderIndex.HasValue)
            {
                contactDataList = ReOrderCursorDatas(contactDataList, reorderIndex.Value, reorderIndex.Value);
            }

            // Column names come from the source cursor, so filtering and sorting keep the column
            // layout.
            return CreateCursorByData(contactDataList, cursor.GetColumnNames());
        }

        /// <summary>
        /// Finds the user data.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="contactFilters">Contact filters.</param>
        private static void FindUserData(List<string[]> source, ContactListFilters.ContactFilters contactFilters)
        {
            var savvyUsers = StateHub.Instance.AddressBook.SavvyUsers;

            // Walks backwards so that RemoveAt doesn't shift rows not yet visited.
            for (int i = source.Count - 1; i >= 0; i--)
            {
                // Column 0 must hold the contact id as an integer string.
                int Id = Convert.ToInt32(source[i][0].ToString());
                var flag = false;
                switch (contactFilters)
                {
                    case ContactListFilters.ContactFilters.ALL:
                        flag = false;
                        break;
                    case ContactListFilters.ContactFilters.NoSavvyUsers:
                        // Example: with NoSavvyUsers, a row with id 42 that matches an app user's
                        // Id is removed; with OnlySavvyUsers that row stays and rows of non-users
                        // go; ALL keeps every row.
                        flag = savvyUsers.Exists(op => op.Id.Equals((long)Id));
                        break;
                    case ContactListFilters.ContactFilters.OnlySavvyUsers:
                        flag = !savvyUsers.Exists(op => op.Id.Equals((long)Id));
                        break;
                }
                if(flag)
                    source.RemoveAt(i);
            }
        }

    }
}
