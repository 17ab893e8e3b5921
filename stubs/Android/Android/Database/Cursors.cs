// Stand-in for Android.Database cursors (ICursor, MatrixCursor, CursorWrapper) over rows held in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject, IDisposable
    {
        int Count { get; }
        int Position { get; }
        int ColumnCount { get; }
        bool IsAfterLast { get; }
        bool IsClosed { get; }
        bool MoveToNext();
        bool MoveToPrevious();
        bool MoveToFirst();
        bool MoveToPosition(int position);
        int GetColumnIndex(string columnName);
        string GetColumnName(int columnIndex);
        string[] GetColumnNames();
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        bool IsNull(int columnIndex);
        void Close();
    }

    /// <summary>A cursor over rows kept in memory (values are strings, numbers, byte arrays or null).</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames) { _columns = (string[])columnNames.Clone(); }

        /// <summary>Set on a provider's query result: like Android's windowed cursors it can't be read once closed.</summary>
        internal bool FromQuery { get; set; }

        public void AddRow(Java.Lang.Object[] columnValues) => AddRow(columnValues.Cast<object>());

        public void AddRow(IEnumerable<object> columnValues)
        {
            var row = columnValues.Select(v => v is Java.Lang.Object o ? (o.Value ?? o) : v).ToArray();
            if (row.Length != _columns.Length)
                throw new ArgumentException("columnNames.length = " + _columns.Length + ", columnValues.length = " + row.Length);
            _rows.Add(row);
        }

        public int Count => _rows.Count;
        public int Position => _position;
        public int ColumnCount => _columns.Length;
        public bool IsAfterLast => _rows.Count == 0 || _position == _rows.Count;
        public bool IsClosed { get; private set; }
        public void Close() => IsClosed = true;

        public bool MoveToPosition(int position)
        {
            if (position >= _rows.Count) { _position = _rows.Count; return false; }
            if (position < 0) { _position = -1; return false; }
            _position = position;
            return true;
        }
        public bool MoveToNext() => MoveToPosition(_position + 1);
        public bool MoveToPrevious() => MoveToPosition(_position - 1);
        public bool MoveToFirst() => MoveToPosition(0);

        /// <summary>Case-insensitive, and "table.column" finds "column", as Android does.</summary>
        public int GetColumnIndex(string columnName)
        {
            int period = columnName.LastIndexOf('.');
            if (period >= 0) columnName = columnName.Substring(period + 1);
            return Array.FindIndex(_columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }
        public string GetColumnName(int columnIndex) => _columns[columnIndex];
        public string[] GetColumnNames() => (string[])_columns.Clone();

        object Get(int column)
        {
            if (FromQuery && IsClosed)
                throw new StaleDataException("Attempting to access a closed CursorWindow.");
            if (column < 0 || column >= _columns.Length)
                throw new CursorIndexOutOfBoundsException("Requested column: " + column + ", # of columns: " + _columns.Length);
            // Android's MatrixCursor throws with "Before first row." or "After last row." here;
            // this stub gives one message with the index instead.
            if (_position < 0 || _position >= _rows.Count)
                throw new CursorIndexOutOfBoundsException("Index " + _position + " requested, with a size of " + _rows.Count);
            return _rows[_position][column];
        }

        public bool IsNull(int columnIndex) => Get(columnIndex) == null;

        public string GetString(int columnIndex)
        {
            var value = Get(columnIndex);
            // Android's MatrixCursor returns Java's toString, so a double 1.0 reads as "1.0" there
            // but "1" here, since .NET formats it without a decimal part.
            return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
        }

        public long GetLong(int columnIndex)
        {
            switch (Get(columnIndex))
            {
                case null: return 0;
                case string s:
                    if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
                    // Android's MatrixCursor reads a string with Long.parseLong, so "1.5" throws
                    // there; here it is truncated to 1.
                    if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return (long)d;
                    if (FromQuery) return 0; // SQLite reads text that is no number as 0
                    throw new FormatException("Invalid long: \"" + s + "\"");
                // Android throws on a boolean, since it parses "true" as a long; this stub gives 1
                // or 0.
                case bool b: return b ? 1 : 0;
                case IConvertible c: return Convert.ToInt64(c, CultureInfo.InvariantCulture);
                default: throw new InvalidCastException("Column " + _columns[columnIndex] + " holds no number");
            }
        }

        /// <summary>
        /// A string that overflows int throws in Android's getInt, which uses Integer.parseInt;
        /// here the long is cut to its low 32 bits, so "4294967297" gives 1.
        /// </summary>
        public int GetInt(int columnIndex) => unchecked((int)GetLong(columnIndex));
    }

    /// <summary>Hands every call to the cursor it wraps (a provider's query answers with one).</summary>
    public class CursorWrapper : Java.Lang.Object, ICursor
    {
        readonly ICursor _cursor;
        public CursorWrapper(ICursor cursor) { _cursor = cursor; }

        public int Count => _cursor.Count;
        public int Position => _cursor.Position;
        public int ColumnCount => _cursor.ColumnCount;
        public bool IsAfterLast => _cursor.IsAfterLast;
        public bool IsClosed => _cursor.IsClosed;
        public bool MoveToNext() => _cursor.MoveToNext();
        public bool MoveToPrevious() => _cursor.MoveToPrevious();
        public bool MoveToFirst() => _cursor.MoveToFirst();
        public bool MoveToPosition(int position) => _cursor.MoveToPosition(position);
        public int GetColumnIndex(string columnName) => _cursor.GetColumnIndex(columnName);
        public string GetColumnName(int columnIndex) => _cursor.GetColumnName(columnIndex);
        public string[] GetColumnNames() => _cursor.GetColumnNames();
        public string GetString(int columnIndex) => _cursor.GetString(columnIndex);
        public int GetInt(int columnIndex) => _cursor.GetInt(columnIndex);
        public long GetLong(int columnIndex) => _cursor.GetLong(columnIndex);
        public bool IsNull(int columnIndex) => _cursor.IsNull(columnIndex);
        public void Close() => _cursor.Close();
    }

    public class CursorIndexOutOfBoundsException : Java.Lang.Exception
    {
        public CursorIndexOutOfBoundsException(string message) : base(message) { }
    }

    public class StaleDataException : Java.Lang.Exception
    {
        public StaleDataException(string message) : base(message) { }
    }
}

namespace Android.Database.Sqlite
{
    /// <summary>What a provider's query throws for SQL that SQLite rejects (an unknown column, say).</summary>
    public class SQLiteException : Java.Lang.Exception
    {
        public SQLiteException(string message) : base(message) { }
    }
}
