// Stand-ins for namespaces the app imports: the telephony manager answers from the host's locale;
// the others are imported but not called (one plain type each so the imports resolve).
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string NetworkCountryIso => Java.Util.Locale.Default.Country.ToLowerInvariant();
        public string SimCountryIso => NetworkCountryIso;
    }
}

namespace Android.Text.Style { public class ForegroundColorSpan : Java.Lang.Object { public ForegroundColorSpan(Android.Graphics.Color color) { } } }
namespace Android.Accounts { public class Account : Java.Lang.Object { } }
namespace Android.Locations { public class Location : Java.Lang.Object { } }
namespace Android.Preferences { public static class PreferenceManager { } }
