// Part of the host: starts the app's activities, services and broadcast receivers.
using System;
using Android.Content;

namespace AndroidHost
{
    public sealed partial class Phone
    {
        internal void StartActivity(Context from, Intent intent, int requestCode, object resultTarget) => throw new NotImplementedException();
        internal ComponentName StartService(Intent service) => throw new NotImplementedException();
        internal bool StopService(Intent service) => throw new NotImplementedException();
        internal bool BindService(Intent service, IServiceConnection connection) => throw new NotImplementedException();
        internal void UnbindService(IServiceConnection connection) => throw new NotImplementedException();
        internal void SendBroadcast(Intent intent) => throw new NotImplementedException();
        internal void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter) => throw new NotImplementedException();
        internal void UnregisterReceiver(BroadcastReceiver receiver) => throw new NotImplementedException();
    }
}
