using System;
using Android.Content;
using Android.OS;

namespace Savvy.Android
{
	/// <summary>
	/// The app's connection to CallService: keeps the service's binder while bound, and tells the
	/// owner when the service is connected and when it goes.
	/// </summary>
	public class CallServiceConnection : Java.Lang.Object, IServiceConnection
	{
		private readonly Action _connected;
		private readonly Action _disconnected;

		public CallServiceConnection(Action connected, Action disconnected)
		{
			_connected = connected;
			_disconnected = disconnected;
		}

		public CallServiceBinder Binder { get; set; }

		public void OnServiceConnected(ComponentName name, IBinder service)
		{
			Binder = service as CallServiceBinder;
			if (Binder != null) {
				Binder.IsBound = true;
				if (_connected != null) {
					_connected ();
				}
			}
		}

		public void OnServiceDisconnected(ComponentName name)
		{
			if (Binder != null) {
				Binder.IsBound = false;
			}
			if (_disconnected != null) {
				_disconnected ();
			}
		}
	}
}
