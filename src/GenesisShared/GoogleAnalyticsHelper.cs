/*
 * Wraps a single Google Analytics tracker that is held in static properties and shared by every
 * logging method. Init must run before any of them, because they call GATracker directly. Init
 * builds the tracker from an XML resource when given a non-zero id, or otherwise from a built-in
 * tracking id with explicit settings. It then tags the device id as the user id when one exists.
 * Screen views and conversion-funnel events are sent as hits through GATracker.Send, with fixed
 * category and action strings.
 */
using Android.App;
using Android.Gms.Analytics;
using Android.Gms.Analytics.Ecommerce;

namespace GenesisShared
{
	public static class GoogleAnalyticsHelper
	{
		private static readonly string GATrackingId = "UA-00000000-0";
		private static readonly string ConversionFunnel = "Conversion Funnel";
		private static readonly string CallRating = "Call Rating";
		private static readonly string ConvAccountCreated = "Account Created";
		private static readonly string ConvFreeCallMade = "Free Call Made";
		private static readonly string ConvPurchased = "Purchased";

		public static GoogleAnalytics GAInstance { get; private set; }
		public static Tracker GATracker { get; private set; }

		/// <summary>
		/// configXml is a resource id, and the default of 0 selects the path configured in code.
		/// </summary>
		public static void Init(int configXml = 0)
		{
			GAInstance = GoogleAnalytics.GetInstance(Application.Context.ApplicationContext);
			// Only error-level messages from the analytics library's own logger are shown.
			GAInstance.Logger.LogLevel = LoggerLogLevel.Error;

			if (configXml != 0) {
				GATracker = GAInstance.NewTracker(configXml);
			}
			else {
				GAInstance.AppOptOut = false;
				GAInstance.SetDryRun(false);
				// Queued hits are dispatched every 30 seconds.
				GAInstance.SetLocalDispatchPeriod(30);
				GATracker = GAInstance.NewTracker (GATrackingId);
				GATracker.EnableAutoActivityTracking (false);
				GATracker.EnableExceptionReporting (true);
				GATracker.SetAnonymizeIp (false);
			}
		
			// "&uid" is the Measurement Protocol user id field. It is set only when DeviceId has a
			// value, so hits from a tracker created before provisioning carry no user id.
			if (StateHub.Instance.DeviceId != null) {
				GATracker.Set("&uid", StateHub.Instance.DeviceId.Value.ToString());
			}

			GATracker.EnableAdvertisingIdCollection (true);
		}

		public static void LogScreen(string screenName)
		{
			// The screen name is stored on the tracker, so later hits sent through it, including
			// events, also carry this name.
			GATracker.SetScreenName (screenName);
			GATracker.Send (new Android.Gms.Analytics.HitBuilders.ScreenViewBuilder ().Build ());
		}

		public static void LogGooglePurchase(string transactionId, string name, string sku, double price)
		{
			LogPurchase (transactionId, "Google Store", name, sku, price);
		}

		public static void LogAccountCreated()
		{
			LogEvent (ConversionFunnel, ConvAccountCreated);
		}

		public static void LogFreeCall(bool? availableBefore, bool? availableNow)
		{
			// This logs only on a change from available to unavailable. For example, (true, false)
			// logs the event, while (true, null), (null, false) and (false, false) send nothing.
			if (availableBefore == true && availableNow == false) {
				LogEvent (ConversionFunnel, ConvFreeCallMade);
			}
		}

		public static void LogPurchased()
		{
			LogEvent (ConversionFunnel, ConvPurchased);
		}

		public static void LogMicGranted ()
		{
		}

		private static void LogPurchase(string transactionId, string affiliation, string name, string sku, double price)
		{
			var product = new Product()
				.SetId(sku)
				.SetName(name)
				.SetPrice(price)
				.SetQuantity(1);

			var action = new ProductAction(ProductAction.ActionPurchase)
				.SetTransactionId (transactionId)
				.SetTransactionAffiliation (affiliation)
				.SetTransactionRevenue (price);
		}

		private static void LogEvent(string category, string action, string label = null, long? value = null)
		{
			var builder = new Android.Gms.Analytics.HitBuilders.EventBuilder ()
				.SetCategory (category)
				.SetAction (action);

			// A value is attached only together with a non-empty label. For example, LogEvent(c,
			// a, null, 5) sends the event without the value.
			if (!string.IsNullOrEmpty(label)) {
				builder.SetLabel (label);
				if (value != null) {
					builder.SetValue (value.Value);
				}
			}
			
			GATracker.Send (builder.Build());
		}
	}
}
