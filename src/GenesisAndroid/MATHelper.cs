/*
 * Registers app sessions and purchases with MobileAppTracker, but only once the device has a
 * credential. Init either sets up the tracker at once or defers that work to the EventHub
 * DeviceProvisioned event. The deferred _init unsubscribes itself, configures the tracker with
 * user details from StateHub, writes a debug dump of the tracker's properties and then measures a
 * session. Purchases go through _logPurchase, which records a fixed "purchase" action in USD.
 */
using System;

using MobileAppTracking;
using Android.Gms.Analytics.Ecommerce;

using NLog;
using GenesisShared;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;

namespace GenesisAndroid
{
	public static class MATHelper
	{
		private const string MAT_Advertiser_Id = "YOUR_MAT_ADVERTISER_ID";
		private const string MAT_Conversion_Key = "YOUR_MAT_CONVERSION_KEY";
		private static Logger _logger = LogManager.GetLogger ("MATHelper");

		public static void Init ()
		{
			// A credential may already exist, for example on a later launch, so the tracker is set
			// up immediately in that case.
			if (StateHub.Instance.HasCredential) {
				// look up credential, user can have credential for the second time.
				_logger.Debug("User credential is available, initialize MobileAppTracker now.");
				_init ();
			}
			else {
				// delay it.
				_logger.Debug(String.Format("User credential is NOT available, delay initializing of MobileAppTracker."));
				// _init will run when provisioning completes. It detaches itself as its first
				// step, so that event triggers it only once.
				EventHub.Instance.DeviceProvisioned += _init;
			}
		}

		public static void LogGooglePurchase(string transactionId, string name, string sku, double price)
		{
			_logPurchase (transactionId, "Google Store", name, sku, price);
		}

		private static void _init()
		{
			_logger.Debug("Initializing MobileAppTracker...");

			// Removing the handler first means a later DeviceProvisioned raise does not run Init
			// on the tracker again and measure a second session.
			EventHub.Instance.DeviceProvisioned -= _init;

			// The application-wide context is used rather than any activity, so the tracker is not
			// tied to a single screen's lifetime.
			Context ctx = Android.App.Application.Context.ApplicationContext;

			// Init comes before any use of MobileAppTracker.Instance, because every following line
			// reads or configures the instance it sets up.
			MobileAppTracker.Init (ctx, MAT_Advertiser_Id, MAT_Conversion_Key);
			// This matches the "USD" that _logPurchase passes with each purchase amount.
			MobileAppTracker.Instance.CurrencyCode = "USD";

			// set userid to your own user id in your own system if applicable
			MobileAppTracker.Instance.UserId = StateHub.Instance.DeviceId.ToString();

			// set username
			MobileAppTracker.Instance.UserName = StateHub.Instance.Username;
			// Debug mode is off and duplicate events are not allowed, so repeated measurements may
			// be dropped by the tracker.
			MobileAppTracker.Instance.SetDebugMode (false);
			MobileAppTracker.Instance.SetAllowDuplicates (false);

			/*
			 * Debug
			 */

			string msg = string.Empty;
			msg += "\n\tAction = " + MobileAppTracker.Instance.Action;
			msg += "\n\tAdvertiserId = " + MobileAppTracker.Instance.AdvertiserId;
			msg += "\n\tAppName = " + MobileAppTracker.Instance.AppName;
			msg += "\n\tAppVersion = " + MobileAppTracker.Instance.AppVersion;
			msg += "\n\tConnectionType = " + MobileAppTracker.Instance.ConnectionType;
			msg += "\n\tCountryCode = " + MobileAppTracker.Instance.CountryCode;
			msg += "\n\tCurrencyCode = " + MobileAppTracker.Instance.CurrencyCode;
			msg += "\n\tDeviceBrand = " + MobileAppTracker.Instance.DeviceBrand;
			msg += "\n\tDeviceCarrier = " + MobileAppTracker.Instance.DeviceCarrier;
			msg += "\n\tDeviceModel = " + MobileAppTracker.Instance.DeviceModel;
			msg += "\n\tEventAttribute1 = " + MobileAppTracker.Instance.EventAttribute1;
			msg += "\n\tEventAttribute2 = " + MobileAppTracker.Instance.EventAttribute2;
			msg += "\n\tEventAttribute3 = " + MobileAppTracker.Instance.EventAttribute3;
			msg += "\n\tEventAttribute4 = " + MobileAppTracker.Instance.EventAttribute4;
			msg += "\n\tEventAttribute5 = " + MobileAppTracker.Instance.EventAttribute5;
			msg += "\n\tEventId = " + MobileAppTracker.Instance.EventId;
			msg += "\n\tEventName = " + MobileAppTracker.Instance.EventName;
			msg += "\n\tFacebookUserId = " + MobileAppTracker.Instance.FacebookUserId;
			msg += "\n\tGoogleAdvertisingId = " + MobileAppTracker.Instance.GoogleAdvertisingId;
			msg += "\n\tGoogleUserId = " + MobileAppTracker.Instance.GoogleUserId;
			msg += "\n\tInstallDate = " + MobileAppTracker.Instance.InstallDate;
			msg += "\n\tInstallLogId = " + MobileAppTracker.Instance.InstallLogId;
			msg += "\n\tInstallReferrer = " + MobileAppTracker.Instance.InstallReferrer;
			// IsOnline is a static call that takes the context, unlike the instance properties
			// around it.
			msg += "\n\tIsOnline = " + MobileAppTracker.IsOnline (ctx);
			msg += "\n\tIsPayingUser = " + MobileAppTracker.Instance.IsPayingUser;
			msg += "\n\tLanguage = " + MobileAppTracker.Instance.Language;
			msg += "\n\tLastOpenLogId = " + MobileAppTracker.Instance.LastOpenLogId;
			msg += "\n\tMatId = " + MobileAppTracker.Instance.MatId;
			msg += "\n\tMCC = " + MobileAppTracker.Instance.MCC;
			msg += "\n\tMNC = " + MobileAppTracker.Instance.MNC;
			msg += "\n\tOpenLogId = " + MobileAppTracker.Instance.OpenLogId;
			msg += "\n\tOsVersion = " + MobileAppTracker.Instance.OsVersion;
			msg += "\n\tPackageName = " + MobileAppTracker.Instance.PackageName;
			msg += "\n\tPluginName = " + MobileAppTracker.Instance.PluginName;
			msg += "\n\tReferralSource = " + MobileAppTracker.Instance.ReferralSource;
			msg += "\n\tReferralUrl = " + MobileAppTracker.Instance.ReferralUrl;
			msg += "\n\tRefId = " + MobileAppTracker.Instance.RefId;
			msg += "\n\tScreenDensity = " + MobileAppTracker.Instance.ScreenDensity;
			msg += "\n\tSDKVersion = " + MobileAppTracker.Instance.SDKVersion;
			msg += "\n\tSiteId = " + MobileAppTracker.Instance.SiteId;
			msg += "\n\tTRUSTeId = " + MobileAppTracker.Instance.TRUSTeId;
			msg += "\n\tUpdateLogId = " + MobileAppTracker.Instance.UpdateLogId;
			msg += "\n\tUserAgent = " + MobileAppTracker.Instance.UserAgent;
			msg += "\n\tUserId = " + MobileAppTracker.Instance.UserId;
			msg += "\n\tUserName = " + MobileAppTracker.Instance.UserName;
			_logger.Debug(msg);

			// The session is measured last, after the currency, user id and user name are set.
			MobileAppTracker.Instance.MeasureSession ();
		}

		private static void _logPurchase(string transactionId, string affiliation, string name, string sku, double price)
		{
			// Only price and transactionId reach the tracker; the action name and currency are
			// fixed. For example, 4.99 with "T1" records a 4.99 USD purchase tagged "T1".
			MobileAppTracker.Instance.MeasureAction ("purchase", price, "USD", transactionId);
		}
	}
}
