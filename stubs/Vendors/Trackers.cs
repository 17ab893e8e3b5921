// Plain stand-ins for the MobileAppTracking and HockeyApp SDKs (ad attribution and crash
// reporting services): they keep what they are told and send nothing.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace MobileAppTracking
{
    public class MobileAppTracker : Java.Lang.Object
    {
        public static MobileAppTracker Instance { get; private set; }
        public static void Init(Context context, string advertiserId, string conversionKey)
        {
            Instance = new MobileAppTracker { AdvertiserId = advertiserId, PackageName = context.PackageName, AppName = context.PackageName,
                AppVersion = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName, SDKVersion = "stand-in" };
        }
        public static bool IsOnline(Context context) => ((Android.Net.ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo != null;

        public List<string> Measured { get; } = new List<string>();
        public bool DebugMode { get; private set; }
        public bool AllowDuplicates { get; private set; }
        public void SetDebugMode(bool debug) => DebugMode = debug;
        public void SetAllowDuplicates(bool allow) => AllowDuplicates = allow;
        public void MeasureSession() => Measured.Add("session");
        public void MeasureAction(string action, double revenue, string currency, string refId) => Measured.Add(action + " " + revenue + " " + currency + " " + refId);

        public string Action { get; set; }
        public string AdvertiserId { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string ConnectionType { get; set; }
        public string CountryCode { get; set; }
        public string CurrencyCode { get; set; }
        public string DeviceBrand { get; set; }
        public string DeviceCarrier { get; set; }
        public string DeviceModel { get; set; }
        public string EventAttribute1 { get; set; }
        public string EventAttribute2 { get; set; }
        public string EventAttribute3 { get; set; }
        public string EventAttribute4 { get; set; }
        public string EventAttribute5 { get; set; }
        public string EventId { get; set; }
        public string EventName { get; set; }
        public string FacebookUserId { get; set; }
        public string GoogleAdvertisingId { get; set; }
        public string GoogleUserId { get; set; }
        public string InstallDate { get; set; }
        public string InstallLogId { get; set; }
        public string InstallReferrer { get; set; }
        public bool IsPayingUser { get; set; }
        public string Language { get; set; }
        public string LastOpenLogId { get; set; }
        public string MatId { get; set; }
        public string MCC { get; set; }
        public string MNC { get; set; }
        public string OpenLogId { get; set; }
        public string OsVersion { get; set; }
        public string PackageName { get; set; }
        public string PluginName { get; set; }
        public string ReferralSource { get; set; }
        public string ReferralUrl { get; set; }
        public string RefId { get; set; }
        public string ScreenDensity { get; set; }
        public string SDKVersion { get; set; }
        public string SiteId { get; set; }
        public string TRUSTeId { get; set; }
        public string UpdateLogId { get; set; }
        public string UserAgent { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
    }
}

namespace HockeyApp
{
    public static class CrashManager
    {
        public static string AppId { get; private set; }
        public static void Register(Activity activity, string appId) => AppId = appId;
    }
}
