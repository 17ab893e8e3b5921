using System;
using System.Net.Sockets;

namespace GenesisAndroid.Native.Utilities
{
	/// <summary>
	/// Whether the service's chat server answers at all: a TCP connection to its port.
	/// </summary>
	public static class Reachability
	{
		private const int XmppPort = 5222;
		private const int TimeoutMillis = 2000;

		public static bool IsHostReachable(string host)
		{
			try {
				using (var client = new TcpClient ()) {
					return client.ConnectAsync (host, XmppPort).Wait (TimeoutMillis) && client.Connected;
				}
			} catch (Exception) {
				return false;
			}
		}
	}
}
