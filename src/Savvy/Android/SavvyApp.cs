using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Runtime;
using GenesisAndroid;
using GenesisShared;
using NLog;

namespace Savvy.Android
{
	/// <summary>
	/// The app: starts what every screen reaches through, in the order the code needs it, knows the
	/// activity in front, and carries parameters and event handlers from one activity to the next
	/// (objects that an intent cannot carry).
	/// </summary>
	[Application (Label = "Savvy")]
	public class SavvyApp : Application
	{
		private static Logger logger;

		private readonly Dictionary<Type, Dictionary<string, object>> _activityParameters = new Dictionary<Type, Dictionary<string, object>> ();
		private readonly Dictionary<Type, Dictionary<string, EventHandler>> _interActivityEvents = new Dictionary<Type, Dictionary<string, EventHandler>> ();

		public SavvyApp ()
		{
		}

		public SavvyApp (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// The resumed activity; null while none is.
		/// </summary>
		public Activity TopActivity { get; set; }

		public override void OnCreate()
		{
			base.OnCreate ();

			string.Empty.SetContext (this);
			Logging.Init ();
			logger = LogManager.GetLogger ("SavvyApp");
			logger.Info ("Starting {0} {1}", PackageName, StateHub.Instance.AppVersion);

			GoogleAnalyticsHelper.Init ();

			EventHub.Instance.InitVoiceClient ();
			EventHub.Instance.ConnectXmpp ();
			if (!StateHub.Instance.HasCredential && GCMHelper.CheckPlayServices (this)) {
				GCMHelper.RegisterGCM (this);
			}

			MATHelper.Init ();
			PhoneNumberUtilExtension.InitPhoneNumberUtil ();
		}

		#region Activity parameters

		/// <summary>
		/// Values for the next activity of that type; it takes them with RetrieveActivityParameters.
		/// </summary>
		public void RegisterActivityParameters(Type activityType, Dictionary<string, object> parameters)
		{
			_activityParameters [activityType] = parameters;
		}

		/// <summary>
		/// Sets each registered value on the activity's and the fragment's property of that name
		/// (those that have one). The values are forgotten afterwards unless keepParameters.
		/// </summary>
		public void RetrieveActivityParameters(Activity activity, object fragment = null, bool keepParameters = false)
		{
			Dictionary<string, object> parameters;
			if (!_activityParameters.TryGetValue (activity.GetType (), out parameters)) {
				return;
			}
			foreach (var entry in parameters) {
				SetProperty (activity, entry.Key, entry.Value);
				if (fragment != null) {
					SetProperty (fragment, entry.Key, entry.Value);
				}
			}
			if (!keepParameters) {
				_activityParameters.Remove (activity.GetType ());
			}
		}

		private static void SetProperty(object target, string name, object value)
		{
			var property = target.GetType ().GetProperty (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (property != null && property.CanWrite && (value == null || property.PropertyType.IsInstanceOfType (value))) {
				property.SetValue (target, value);
			}
		}

		#endregion

		#region Inter-activity events

		/// <summary>
		/// Handlers that activities of that type fire by name (e.g. "OnCountrySelected").
		/// </summary>
		public void RegisterInterActivityEventHandlers(Type activityType, Dictionary<string, EventHandler> handlers)
		{
			_interActivityEvents [activityType] = handlers;
		}

		/// <summary>
		/// Calls the handler registered under the name for the sender's type, with the sender;
		/// unregister forgets that type's handlers afterwards.
		/// </summary>
		public void FireInterActivityEvent(Activity sender, string eventName, EventArgs args, bool unregister)
		{
			Dictionary<string, EventHandler> handlers;
			if (!_interActivityEvents.TryGetValue (sender.GetType (), out handlers)) {
				return;
			}
			if (unregister) {
				_interActivityEvents.Remove (sender.GetType ());
			}
			EventHandler handler;
			if (handlers.TryGetValue (eventName, out handler) && handler != null) {
				handler (sender, args);
			}
		}

		#endregion
	}
}
