using System;
using Android.Content;
using System.Security.Cryptography;
using System.Text;

namespace GenesisShared
{
    public static class StringExtension
    {
        private static Context _context = null;

        /// <summary>
        /// Input shorter than length comes back unchanged. Otherwise it is cut at the last space,
        /// or hard at length if no space is found, and "..." is added. For example, ("hello world
        /// foo", 8) gives "hello...".
        /// </summary>
        public static string CutString(this string source, int length)
        {
            // If source is null or if it's length is less than 'length', just return source
            if (source == null || source.Length < length)
            {
                return source;
            }

            // Find the last space before 'length'
            int i = source.LastIndexOf(" ", length, System.StringComparison.OrdinalIgnoreCase);
            return string.Format("{0}...", source.Substring(0, i <= 0 ? length : i).Trim());
        }

        public static byte[] ToUTF8ByteArray(this string data)
        {
            var encoding = new UTF8Encoding();
            return encoding.GetBytes(data);
        }

        /// <summary>
        /// The data argument is overwritten. The output is lowercase hex with two characters per
        /// byte, so {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string ToHexString(this string data, byte[] byteArray)
        {
            data = string.Empty;

            foreach (var i in byteArray)
                data += $"{i:x2}";

            return data;
        }

        /// <summary>
        /// Gives 40 hex characters.
        /// </summary>
        public static string SHA1Hash(this string data)
        {
            var dataBytes = ToUTF8ByteArray(data);
            var sha = new SHA1Managed();
            var hashBytes = sha.ComputeHash(dataBytes);
            return ToHexString(string.Empty, hashBytes);
        }

        /// <summary>
        /// Gives 64 hex characters.
        /// </summary>
        public static string SHA256Hash(this string data)
        {
            var dataBytes = ToUTF8ByteArray(data);
            var sha = new SHA256Managed();
            var hashBytes = sha.ComputeHash(dataBytes);
            return ToHexString(string.Empty, hashBytes);
        }

        /// <summary>
        /// A start past the end gives an empty string, and length is clamped to the end, so
        /// ("abcdef", 4, 5) gives "ef".
        /// </summary>
        public static string SafeSubstring(this string source, int start, int length)
        {
            if (start > source.Length)
            {
                return string.Empty;
            }

            if ((start + length) > source.Length)
            {
                length = source.Length - start;
            }

            return source.Substring(start, length);
        }

        /// <summary>
        /// Returns the string resource named stringName when a context is set. Otherwise, or when
        /// the lookup fails, it returns source as is.
        /// </summary>
        public static string T(this string source, string stringName = null)
        {
            try
            {
                if (_context != null && !string.IsNullOrEmpty(stringName))
                {
                    return _context.GetString(_context.Resources.GetIdentifier(stringName, "string", _context.PackageName));
                }
            }
            catch (Exception)
            {
                // Resource not found, no worries, just return the original string.
            }

            return source;
        }

        /// <summary>
        /// very important
        /// sets the context for all translation plox, MUST BE CALLED! :D
        /// </summary>
        /// <param name="anyString">Any string.</param>
        /// <param name="context">Context.</param>
        public static void SetContext(this string anyString, Context context)
        {
            _context = context;
        }
    }
}
