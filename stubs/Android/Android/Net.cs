// Stand-in for Android.Net: Uri parsing as Android does it, and the connectivity state the
// host keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
            int colon = text.IndexOf(':');
            Scheme = colon > 0 ? text.Substring(0, colon) : null;
            string rest = colon > 0 ? text.Substring(colon + 1) : text;
            int hash = rest.IndexOf('#');
            if (hash >= 0) rest = rest.Substring(0, hash);
            SchemeSpecificPart = Decode(rest);
            if (rest.StartsWith("//"))
            {
                rest = rest.Substring(2);
                int slash = rest.IndexOfAny(new[] { '/', '?' });
                Authority = slash < 0 ? rest : rest.Substring(0, slash);
                rest = slash < 0 ? string.Empty : rest.Substring(slash);
                Host = Authority.Split('@').Last().Split(':')[0];
            }
            int query = rest.IndexOf('?');
            // Query keeps its percent-escapes, whereas Android's getQuery decodes them and only
            // getEncodedQuery gives them raw.
            Query = query < 0 ? null : rest.Substring(query + 1);
            EncodedPath = query < 0 ? rest : rest.Substring(0, query);
            Path = Decode(EncodedPath);
            PathSegments = EncodedPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Decode).ToList();
        }

        /// <summary>
        /// Null text gives null here; Android's Uri.parse throws NullPointerException.
        /// </summary>
        public static Uri Parse(string text) => text == null ? null : new Uri(text);
        public static readonly Uri Empty = new Uri(string.Empty);

        public string Scheme { get; }
        public string SchemeSpecificPart { get; }
        public string Authority { get; }
        public string Host { get; }
        public string Path { get; }
        public string EncodedPath { get; }
        public string Query { get; }
        public IList<string> PathSegments { get; }
        public string LastPathSegment => PathSegments.Count == 0 ? null : PathSegments[PathSegments.Count - 1];

        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => Parse(baseUri._text.TrimEnd('/') + "/" + pathSegment);

        /// <summary>Percent-encodes all but letters, digits and _-!.~'()*, as Android's Uri.encode does.</summary>
        public static string Encode(string s)
        {
            if (s == null) return null;
            var sb = new System.Text.StringBuilder();
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0)) sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public override string ToString() => _text;
        public override bool Equals(object obj) => obj is Uri u && u._text == _text;
        public override int GetHashCode() => _text.GetHashCode();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; set; } = true;
    }

    /// <summary>The host switches the network on and off; apps read it here.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        readonly NetworkInfo _network = new NetworkInfo();
        public NetworkInfo ActiveNetworkInfo => _network.IsConnected ? _network : null;
    }
}
