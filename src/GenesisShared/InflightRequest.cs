/*
 * Holds the state kept for one outgoing request: its endpoint and payload, its success, error and
 * timeout callbacks, and a timer. All of it except MultiResponse and RequestTimer is fixed at
 * construction.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Genesis.Shared.Portable;
using Microsoft.Win32.SafeHandles;
using NLog;

namespace GenesisShared {
	// Simple class to track the data that is associated with a request. 
	class InflightRequest {
		public InflightRequest(string endpoint, object data, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout) {
			Endpoint = endpoint;
			RequestData = data;
			// Hash has only a private setter, so it stays null unless this class sets it.
			Hash = null;

			OnSuccess = success;
			OnError = error;
			OnTimeout = timeout;
		}

		public string Endpoint{ get; private set;}

		public object RequestData{ get; private set;}

		public string Hash{ get; private set;}

		public bool MultiResponse{ get; set;}

		public SuccessCallback OnSuccess{ get; private set;}

		public ErrorCallback OnError{ get; private set;}

		public TimeoutCallback OnTimeout{ get; private set;}

		public Timer RequestTimer{ get; set; }
	}
}
