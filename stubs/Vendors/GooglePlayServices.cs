// Plain stand-in for Google Play services (analytics and the availability check): analytics hits
// are kept in memory and go nowhere; services count as available.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object { public const int Success = 0; public const int ServiceMissing = 1; }

    public static class GooglePlayServicesUtil
    {
        public static int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Common.Apis { public interface IGoogleApiClient { } }
namespace Android.Gms.Plus { public static class PlusClass { } }
namespace Android.Gms.Plus.Model.People { public interface IPerson { } }
namespace Android.Gms.Auth.Api { public static class Auth { } }

namespace Android.Gms.Analytics
{
    public enum LoggerLogLevel { Verbose = 0, Info = 1, Warning = 2, Error = 3 }

    public class AnalyticsLogger : Java.Lang.Object { public LoggerLogLevel LogLevel { get; set; } }

    public class GoogleAnalytics : Java.Lang.Object
    {
        static GoogleAnalytics _instance;
        public static GoogleAnalytics GetInstance(Context context) => _instance ?? (_instance = new GoogleAnalytics());
        public AnalyticsLogger Logger { get; } = new AnalyticsLogger();
        public bool AppOptOut { get; set; }
        public bool DryRun { get; private set; }
        public int LocalDispatchPeriod { get; private set; }
        public void SetDryRun(bool dryRun) => DryRun = dryRun;
        public void SetLocalDispatchPeriod(int seconds) => LocalDispatchPeriod = seconds;
        public Tracker NewTracker(string trackingId) => new Tracker();
        public Tracker NewTracker(int configResId) => new Tracker();
        public void ReportActivityStart(Activity activity) { }
        public void ReportActivityStop(Activity activity) { }
    }

    public class Tracker : Java.Lang.Object
    {
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
        public List<IDictionary<string, string>> Hits { get; } = new List<IDictionary<string, string>>();
        public void Set(string key, string value) => Fields[key] = value;
        public void SetScreenName(string name) => Fields["&cd"] = name;
        public void EnableAutoActivityTracking(bool enabled) { }
        public void EnableExceptionReporting(bool enabled) { }
        public void EnableAdvertisingIdCollection(bool enabled) { }
        public void SetAnonymizeIp(bool anonymize) { }
        public void Send(IDictionary<string, string> hit) { lock (Hits) Hits.Add(hit); }
    }
}

namespace Android.Gms.Analytics.HitBuilders
{
    public class ScreenViewBuilder : Java.Lang.Object
    {
        public IDictionary<string, string> Build() => new Dictionary<string, string> { { "&t", "screenview" } };
    }

    public class EventBuilder : Java.Lang.Object
    {
        readonly Dictionary<string, string> _hit = new Dictionary<string, string> { { "&t", "event" } };
        public EventBuilder SetCategory(string category) { _hit["&ec"] = category; return this; }
        public EventBuilder SetAction(string action) { _hit["&ea"] = action; return this; }
        public EventBuilder SetLabel(string label) { _hit["&el"] = label; return this; }
        public EventBuilder SetValue(long value) { _hit["&ev"] = value.ToString(); return this; }
        public IDictionary<string, string> Build() => new Dictionary<string, string>(_hit);
    }
}

namespace Android.Gms.Analytics.Ecommerce
{
    public class Product : Java.Lang.Object
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public double Price { get; private set; }
        public int Quantity { get; private set; }
        public Product SetId(string id) { Id = id; return this; }
        public Product SetName(string name) { Name = name; return this; }
        public Product SetPrice(double price) { Price = price; return this; }
        public Product SetQuantity(int quantity) { Quantity = quantity; return this; }
    }

    public class ProductAction : Java.Lang.Object
    {
        public const string ActionPurchase = "purchase";
        public ProductAction(string action) { Action = action; }
        public string Action { get; }
        public string TransactionId { get; private set; }
        public string Affiliation { get; private set; }
        public double Revenue { get; private set; }
        public ProductAction SetTransactionId(string id) { TransactionId = id; return this; }
        public ProductAction SetTransactionAffiliation(string affiliation) { Affiliation = affiliation; return this; }
        public ProductAction SetTransactionRevenue(double revenue) { Revenue = revenue; return this; }
    }
}
