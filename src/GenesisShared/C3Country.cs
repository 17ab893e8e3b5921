/*
 * Describes one country the app can call, with its dialing prefix, code and destinations, and
 * supplies a flag image and a translated name for display. GetFlagIcon and LocalizedName each work
 * out their value on first use and cache it in the instance. DefaultCountry builds a fixed United
 * States entry.
 */
using System.IO;
using System.Collections.Generic;

using Android.Graphics;
using Android.Util;
using Android.Content;
using GenesisAndroid;
using SQLite;

namespace GenesisShared
{
    public class C3Country : BaseModel
    {
        public C3Country ()
        {
        }

        public string Name { get; set; }
        public string CountryCode { get; set; }
        public string Prefix { get; set; }
        public int Mobile { get; set; }
        public int Landline { get; set; }

        public List<C3Destination> Destinations { get; set; }

        private Bitmap _flagIcon = null;

        public Bitmap GetFlagIcon(Context ctx)
        {
            if (_flagIcon != null) {
                return _flagIcon;
            }

            try {
                Stream stream = ctx.Assets.Open ("countries/" + this.GetIconFileBaseName() + "@2x.png");
                _flagIcon = BitmapFactory.DecodeStream (stream);
                stream.Close();
                stream.Dispose();
                return _flagIcon;
            } catch (System.Exception) {
            }

            return null;
        }

        private string _localizedName = null;

        public string LocalizedName {
            get {
                // Translated once through T() and then reused; later changes to Name are not
                // picked up.
                if (_localizedName == null) {
                    _localizedName = this.Name.T ();
                }
                return _localizedName;
            }
        }
        
        public static C3Country DefaultCountry()
        {
            C3Country defaultCountry = new C3Country ();
            defaultCountry.Name = "United States";
            defaultCountry.CountryCode = "US";
            defaultCountry.Prefix = "1";
            defaultCountry.Mobile = 200;
            defaultCountry.Landline = 200;
            
            return defaultCountry;
        }

        /// <summary>
        /// An empty CountryCode falls back to the prefix. The two "SH" entries are told apart by
        /// name: a name starting with "A" gives SH-AC, and any other name gives SH-SH.
        /// </summary>
        private string GetIconFileBaseName()
        {
            if (this.CountryCode == string.Empty) {
                return this.Prefix;
            }

            if (this.CountryCode == "SH") {
                if (this.Name.StartsWith ("A")) {
                    return "SH-AC";
                } else {
                    return "SH-SH";
                }
            }

            return this.CountryCode;
        }
    }
}
