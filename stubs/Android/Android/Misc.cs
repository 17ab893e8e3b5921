// Stand-ins for namespaces the app imports but does not call: one plain type each so the imports
// resolve.
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object { }
}

namespace Android.Text.Style { public class ForegroundColorSpan : Java.Lang.Object { public ForegroundColorSpan(Android.Graphics.Color color) { } } }
namespace Android.Accounts { public class Account : Java.Lang.Object { } }
namespace Android.Locations { public class Location : Java.Lang.Object { } }
namespace Android.Preferences { public static class PreferenceManager { } }
