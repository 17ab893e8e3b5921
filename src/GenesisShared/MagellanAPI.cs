/*
 * Wraps a message-based request/response API. Each call is sent through
 * EventHub.Instance.SendMessage with a generated RequestId, and the reply is matched back to its
 * callbacks when EventHub raises ApiResponse or ApiError. Calls that supply a success callback are
 * kept in a table keyed by request id, each with a one-shot timer. An error, the timer or a
 * connection reset removes the entry and disposes its timer, and so does a response unless the
 * request accepts several responses. The table is the state shared across threads and is guarded
 * by locking the dictionary itself. Endpoint helpers build a request dictionary and call CallAPI,
 * and the Async variants turn the three callbacks into a TaskCompletionSource result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Reflection;
using System.Threading.Tasks;
using NLog;

namespace GenesisShared
{
	public class MagellanAPI
	{
		/// <summary>
		/// Codes come from the Type field of an error reply; apart from USER_ERROR they use the
		/// numbers of the matching HTTP status codes.
		/// </summary>
		public enum ErrorCode
		{
			MOVED_PERMANENTELY = 301,
			MOVED_TEMPORARILY = 302,
			BAD_REQUEST = 400,
			ACCESS_DENIED = 401,
			INTERNAL_SERVER_ERROR = 500,
			SERVICE_UNAVAILABLE = 503,
			USER_ERROR = 600
		}
			
		/// <summary>
		/// Pending requests keyed by the id from GetNextRequestId; the dictionary is also the lock
		/// object for every read and write of the table.
		/// </summary>
		private Dictionary<string, InflightRequest> _inflightsByRequestId;
		/// <summary>
		/// Per-instance prefix of every request id, so ids from two instances differ even when
		/// their sequence numbers match.
		/// </summary>
		private int _signature;
		private int _sequence;
		/// <summary>
		/// Shared across instances and bumped once per constructor call, starting from a random
		/// value below 21474836.
		/// </summary>
		private static int _instanceSequence = new System.Random().Next(21474836);
		private static Logger _logger = LogManager.GetLogger("MagellanAPI");

		public MagellanAPI() {
			_inflightsByRequestId = new Dictionary<string,InflightRequest>();
			// For example, if the random start was 500, the first instance gets signature 501 and
			// the second gets 502.
			this._signature = ++_instanceSequence;
			this._sequence = 0;

			EventHub.Instance.ApiResponse += OnApiResponse;
			EventHub.Instance.ApiError += OnApiError;
			// When the connection drops, every pending request is forgotten and reported as timed
			// out.
			EventHub.Instance.ConnectionLost += Reset;
			// After a redirect the pending requests are sent again and keep their table entries
			// and running timers.
			EventHub.Instance.ConnectionRedirected += ResendRequests;
		}

		/// <summary>
		/// Detaches the ApiResponse, ApiError and ConnectionLost handlers when the object is
		/// finalized.
		/// </summary>
		~MagellanAPI() {
			EventHub.Instance.ApiResponse -= OnApiResponse;
			EventHub.Instance.ApiError -= OnApiError;
			EventHub.Instance.ConnectionLost -= Reset;
		}

		/// <summary>
		/// Sends each pending request's stored data to its endpoint again without touching timers,
		/// so the original timeout still counts from the first send.
		/// </summary>
		public void ResendRequests()
		{
			lock (_inflightsByRequestId)
			{
				foreach (InflightRequest request in _inflightsByRequestId.Values)
				{
					EventHub.Instance.SendMessage(request.Endpoint + "@api.bridelin.io", request.RequestData);
				}
			}
		}

		public void Reset()
		{
			// The table is emptied before any OnTimeout runs, so a callback may start a new
			// request, which stays pending.
			List<InflightRequest> requests;
			lock (_inflightsByRequestId)
			{
				// Copies the entries under the lock so the callbacks below run without holding it.
				requests = new List<InflightRequest>(_inflightsByRequestId.Values);
				_inflightsByRequestId.Clear();
			}
			foreach (InflightRequest request in requests)
			{
				request.RequestTimer.Dispose();
				if (request.OnTimeout != null)
				{
					request.OnTimeout.Invoke();
				}
			}
		}



		/// <summary>
		/// Turns an arbitrary object into a dictionary of its public properties, via ToDictionary,
		/// and then follows the dictionary overload.
		/// </summary>
		public void CallAPI(
			string endpoint,
			object requestData,
			SuccessCallback success = null,
			ErrorCallback error = null,
			TimeoutCallback timeout = null,
			bool multipleResponse = false,
			int responseTimeout = 20
		)
		{
			Dictionary<string, object> requestDataDict = ToDictionary<object>(requestData);
			CallAPI(endpoint, requestDataDict, success, error, timeout, multipleResponse, responseTimeout);
		}

		public void CallAPI(
			string endpoint,
			Dictionary<string, object> requestData,
			SuccessCallback success = null,
			ErrorCallback error = null,
			TimeoutCallback timeout = null,
			bool multipleResponse = false,
			int responseTimeout = 20
		)
		{
			// An id is taken even for untracked calls, so the server can still match the message.
			string requestId = GetNextRequestId();
			// Only calls with a success callback are tracked; without one, any error or timeout
			// callback passed in is never called and no timer is made.
			if (success != null)
			{
				InflightRequest inflight = new InflightRequest(endpoint, requestData, success, error, timeout);
				inflight.MultiResponse = multipleResponse;
				// One-shot timer: the period of -1 stops repeats, and the due time is in
				// milliseconds, so the default of 20 seconds gives 20000 ms. The request id is
				// handed to OnResponseTimer as its state.
				inflight.RequestTimer = new Timer(OnResponseTimer, requestId, responseTimeout * 1000, -1);
				lock (_inflightsByRequestId)
				{
					// Add throws on a duplicate key; ids stay unique while the sequence counter
					// keeps rising.
					_inflightsByRequestId.Add(requestId, inflight);
				}
			}
			// This writes into the caller's dictionary, which is why Echo passes a copy.
			requestData["RequestId"] = requestId;
			EventHub.Instance.SendMessage(endpoint + "@api.bridelin.io", requestData);
		}
		private static DateTime _lastEcho = new DateTime(0);
		public void Echo(Dictionary<string, object> requestData, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null, int responseTimeout = 10) {
			_logger.Debug("#####");
			_logger.Debug("#####");
			_logger.Debug("#####");
			_logger.Debug("##### Echo entered #####: _lastEcho={0}, now={1}", _lastEcho, DateTime.Now);
			_logger.Debug("#####");
			_logger.Debug("#####");
			_logger.Debug("#####");
			// The copy keeps the RequestId that CallAPI adds out of the caller's dictionary.
			Dictionary<string, object> copyRequestData = new Dictionary<string, object>(requestData);
			CallAPI("echo", copyRequestData, success, error, timeout, false, responseTimeout);
			_logger.Debug("##### Echo executed #####");
		}
			
		public void KeepAlive(string uuid)
		{
			// No callbacks are passed, so the keepalive is sent without being tracked or timed.
			string endPoint = "call.keepalive";
			Dictionary<string, object> requestData = new Dictionary<string, object> {
				{ "Uuid", uuid }
			};
			CallAPI(endPoint, requestData);
		}

		public void AliasAdd(string phoneNumber, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "alias.add";
			Dictionary<string, object> requestData = new Dictionary<string, object> {
				{ "PhoneNumber", phoneNumber }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void AliasConfirm(string phoneNumber, string vCode, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "alias.confirm";
			Dictionary<string, object> requestData = new Dictionary<string, object> { 
				{ "PhoneNumber", phoneNumber },
				{ "VCode", vCode } 
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void RateSearch(string phoneNumber, string currency, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "rate.search";
			Dictionary<string, object> requestData = new Dictionary<string, object>
			{
				{ "Number", phoneNumber },
				{"Currency", currency }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void RateSummary(string currency, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "rate.summary";
			Dictionary<string, object> requestData = new Dictionary<string, object>
			{
				{"Currency", currency }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public Task<string[]> RateBlobSearchAsync(string number, string currency = "USD")
		{
			var tcs = new TaskCompletionSource<string[]>();
			string endPoint = "rate.search";
			var requestData = new Dictionary<string, object>
			{
				{ "Number", number },
				{ "Currency", currency }
			};
			this.CallAPI(
				endPoint,
				requestData,
				response => {
					// Result layout: [0] the Amount text, [1] "1" if a Blob came back and "0" if
					// not, [2] the Blob text or null. For example, {Amount: 5, Blob: "x"} gives
					// ["5", "1", "x"], and {Amount: 5} gives ["5", "0", null].
					string[] rateblob=new string[3];
					rateblob[1]="0";
					if (response.ContainsKey ("Amount")) {
						rateblob [0] = response ["Amount"].ToString ();

					} else {
						// Once the exception is set, the TrySetResult below has no effect, so a
						// missing Amount always ends the task faulted.
						tcs.TrySetException (new Exception ("RATE NOT IN RESPONSE"));
					}
					if (response.ContainsKey ("Blob")) {
						rateblob [1] = "1";
						rateblob [2] = response ["Blob"].ToString ();
						Console.Write ("blob value is:{0}",response["Blob"]);
					}
					tcs.TrySetResult(rateblob);
				},
				(code, reason, message) => {
					// A server error faults the task with only the reason text; a timeout cancels
					// it instead.
					tcs.TrySetException(new Exception(reason));
				},
				() => {
					tcs.TrySetCanceled();
				}
				,responseTimeout: 10
			);
			return tcs.Task;
		}


		public Task<int> RateSearchAsync(string number, string currency)
		{
			var tcs = new TaskCompletionSource<int>();

			string endPoint = "rate.search";
			var requestData = new Dictionary<string, object>
			{
				{ "Number", number },
				{ "Currency", currency }
			};
			this.CallAPI(
				endPoint,
				requestData,
				response => {
					if (response.ContainsKey("Amount"))
					{
						// Convert.ToInt32 rounds a fractional value to the nearest whole number,
						// with halves going to the even neighbour, so a double 12.6 becomes 13.
						tcs.TrySetResult(Convert.ToInt32(response["Amount"]));
					}
					else
					{
						tcs.TrySetException(new Exception("RATE NOT IN RESPONSE"));
					}
				},
				(code, reason, message) => {
					tcs.TrySetException(new Exception(reason));
				},
				() => {
					tcs.TrySetCanceled();
				}
				,responseTimeout: 10
			);

			return tcs.Task;
		}

		public Task<Dictionary<string, object>> GetRateSummaryAsync(string currency)
		{
			var tcs = new TaskCompletionSource<Dictionary<string, object>>();

			string endPoint = "rate.summary";
			var requestData = new Dictionary<string, object>
			{
				{ "Currency", currency }
			};
			this.CallAPI(
				endPoint,
				requestData,
				response => {
					// Returns the whole reply dictionary, including the echoed RequestId.
					tcs.TrySetResult(response);
				},
				(code, reason, message) => {
					tcs.TrySetException(new Exception(reason));
				},
				() => {
					tcs.TrySetCanceled();
				}
			);
			return tcs.Task;
		}

		public void DeviceProvision(
			Dictionary<string, object> data,
			SuccessCallback success = null,
			ErrorCallback error = null,
			TimeoutCallback timeout = null
		)
		{
			// The caller's dictionary is sent as is and gets a RequestId key added to it.
			CallAPI("device.provision", data, success, error, timeout);
		}

		public void IapProductsAndroid(SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			IapProducts("Android", success, error, timeout);
		}

		public void IapProductsApple(SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			IapProducts("Apple", success, error, timeout);
		}

		private void IapProducts(string storeId, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			var requestData = new Dictionary<string, object> {
				{ "Store", storeId }
			};
			CallAPI("iap.products", requestData, success, error, timeout);
		}

		public void IapValidateReceiptAndroid(string purchaseData, string dataSignature, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			IapValidateReceipt("Android", purchaseData, dataSignature, success, error, timeout);
		}

		public void IapValidateReceiptApple(string receipt, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			// Apple receipts carry no signature, so IapValidateReceipt leaves DataSignature out of
			// the request.
			IapValidateReceipt("Apple", receipt, null, success, error, timeout);
		}

		private void IapValidateReceipt(string storeId, string receipt, string dataSignature, SuccessCallback success, ErrorCallback error, TimeoutCallback timeout = null)
		{
			var requestData = new Dictionary<string, object> {
				{ "Store", storeId },
				{ "ReceiptData", receipt }
			};
			if (dataSignature != null) {
				requestData.Add ("DataSignature", dataSignature);
			}
			CallAPI("iap.validateReceipt", requestData, success, error, timeout);
		}

		public void GetAccountInfo(SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.accountinfo";
			var requestData = new Dictionary<string, object>
			{
				{ "AppVersion", StateHub.Instance.AppVersion }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void UpdateName(string name, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.updatename";
			var requestData = new Dictionary<string, object> {
				{ "Name", name }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void AddPhoneNumber(string countryCode, string phoneNumber, string method, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.addalias";
			var requestData = new Dictionary<string, object> {
				{ "CountryCode", countryCode },
				{ "PhoneNumber", phoneNumber },
				{ "VerifyVia", method }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void ConfirmPhoneNumber(string countryCode, string phoneNumber, string pin, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.confirmalias";
			var requestData = new Dictionary<string, object> {
				{ "CountryCode", countryCode },
				{ "PhoneNumber", phoneNumber },
				{ "Pin", pin }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void DeletePhoneNumber(string phoneNumber, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.deletealias";
			var requestData = new Dictionary<string, object> {
				{ "PhoneNumber", phoneNumber }
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public void SetCallerID(bool useSystemCallerID, string phoneNumber, SuccessCallback success, ErrorCallback error = null, TimeoutCallback timeout = null)
		{
			string endPoint = "user.setcallerid";
			// Both fields are always sent; the number goes along even when the system caller ID is
			// chosen.
			var requestData = new Dictionary<string, object> {
				{ "UseSystemCallerID", useSystemCallerID },
				{ "UserCallerID", phoneNumber}
			};
			CallAPI(endPoint, requestData, success, error, timeout);
		}

		public Task<Dictionary<string, SavvyUser>> FindSavvyUsersAsync(string[] hashes, Action successCallback=default(Action))
		{
			var tcs = new TaskCompletionSource<Dictionary<string, SavvyUser>>();
			// Without an XMPP connection the task is cancelled at once and nothing is sent.
			if (EventHub.Instance.XmppConnected ()) {
				string endPoint = "user.matchbyhash";
				var requestData = new Dictionary<string, object> {
					{ "Hashes", hashes }
				};
				this.CallAPI(
					endPoint,
					requestData,
					response => {
						// Matches must be a JSON object mapping each key to a SavvyUser.
						Dictionary<string, SavvyUser> users = (response ["Matches"] as JObject).ToObject<Dictionary<String, SavvyUser>> ();

						tcs.TrySetResult(users);
						// The optional callback runs only after the task already has its result.
						if (successCallback != default(Action)) {
							successCallback ();
						}
					},
					(errorCode, errorReason, errorMessage) => {
						// Here a server error cancels the task just as a timeout does, so callers
						// see no error reason.
						tcs.TrySetCanceled();
					},
					() => {
						tcs.TrySetCanceled();
					}
				);
			} else {
				tcs.TrySetCanceled ();
			}
			return tcs.Task;
		}

		public Task<string> GetSessionAuthTokenAsync()
		{
			var tcs = new TaskCompletionSource<string>();
			CallAPI(
				"user.getsat", 
				new Dictionary<string, object>(),
				response => {
					if (response.ContainsKey("SAT"))
					{
						tcs.TrySetResult(response["SAT"].ToString());
					}
					else
					{
						tcs.TrySetException(new Exception("Failed to get the session authetication token (SAT)"));
					}
				},
				(errorCode, errorReason, errorMessage) => {
					tcs.TrySetException(new Exception("API request failed: " + errorReason));
				},
				() => {
					tcs.TrySetCanceled();
				}
			);
			return tcs.Task;
		}
		public Task<string> GetInviteCodeAsync()
		{
			var tcs = new TaskCompletionSource<string>();
			CallAPI(
				"invite.getcode", 
				new Dictionary<string, object>(),
				response => {
					if (response.ContainsKey("inviteCode"))
					{
						tcs.TrySetResult(response["inviteCode"].ToString());
					}
					else
					{
						tcs.TrySetException(new Exception("Failed to get the invite code"));
					}
				},
				(errorCode, errorReason, errorMessage) => {
					tcs.TrySetException(new Exception("API request failed: " + errorReason));
				},
				() => {
					tcs.TrySetCanceled();
				}
			);
			return tcs.Task;
		}

		public Task ClaimInvitationAsync(string inviteCode)
		{
			var tcs = new TaskCompletionSource<string>();
			string endPoint = "invite.reply";
			var requestData = new Dictionary<string, object> {
				{ "inviteCode", inviteCode }
			};
			CallAPI(
				endPoint,
				requestData,
				response => {
					// The reply counts as a success only if its status field equals the string
					// "success"; a missing field or any other value faults the task.
					Object val = String.Empty;
					bool exists = response.TryGetValue("status", out val);
					if (!exists || val.ToString() != "success") {
						tcs.TrySetException(new Exception("Failed to claim the invite code"));
					}
					else {
						tcs.TrySetResult("success");
					}
				},
				(errorCode, errorReason, errorMessage) => {
					tcs.TrySetException(new Exception("API request failed: " + errorReason));
				},
				() => {
					tcs.TrySetCanceled();
				}
			);
			return tcs.Task;
		}

		// PRIVATE PARTS

		private string GetNextRequestId() {
			// Ids look like "signature.sequence"; for signature 501, the third call gives "501.3".
			// The counter is not reset, not even by Reset.
			return string.Format("{0}.{1}", this._signature, ++this._sequence);
		}

		/// <summary>
		/// The success callback runs while the lock is held, so it never overlaps with the error or
		/// timer handlers of this instance.
		/// </summary>
		private void OnApiResponse(Dictionary<string, object> responseDict) {
			if (responseDict.ContainsKey("RequestId")) {
				string requestId = responseDict["RequestId"].ToString();
				lock (_inflightsByRequestId) {
					if (_inflightsByRequestId.ContainsKey(requestId)) {
						InflightRequest inflight = _inflightsByRequestId[requestId];
						// A multi-response request keeps its entry and timer after a reply, so it
						// gets every reply until an error, a reset or its timer ends it. The timer
						// is not restarted by replies.
						if (!inflight.MultiResponse) {
							inflight.RequestTimer.Dispose();
							_inflightsByRequestId.Remove(requestId);
						}
						if (inflight.OnSuccess != null) {
							inflight.OnSuccess.Invoke(responseDict);
						}
					}
				}
			}
		}

		private void OnApiError(Dictionary<string, object> responseDict) {
			if (responseDict.ContainsKey("RequestId")) {
				string requestId = responseDict["RequestId"].ToString();
				lock (_inflightsByRequestId) {
					if (_inflightsByRequestId.ContainsKey(requestId)) {
						InflightRequest inflight = _inflightsByRequestId[requestId];
						// The Error field must be a JSON object that holds a Type key; Reason and
						// Message are optional and become empty strings when absent.
						Dictionary<string, object> errorDict = (responseDict["Error"] as JObject).ToObject<Dictionary<string, object>>();
						ErrorCode errCode;
						// Type names an ErrorCode by name or number, e.g. "503" or
						// "SERVICE_UNAVAILABLE". Any other value is passed on as code 0.
						if (!Enum.TryParse(errorDict["Type"].ToString(), out errCode)) {
							errCode = default(ErrorCode);
						}
						string reason = !errorDict.ContainsKey("Reason")? string.Empty : errorDict["Reason"].ToString();
						string message = !errorDict.ContainsKey("Message")? string.Empty : errorDict["Message"].ToString();
						if (inflight.OnError!=null) {
							inflight.OnError.Invoke(errCode, reason, message);
						}
						// The entry is removed after the error callback, still under the lock, so
						// a late timer for this id finds nothing to do.
						inflight.RequestTimer.Dispose();
						_inflightsByRequestId.Remove(requestId);
					}
				}
			}
		}

		/// <summary>
		/// This runs on a thread-pool thread while the other handlers touch the same dictionary,
		/// so each of them takes the dictionary's lock.
		/// </summary>
		private void OnResponseTimer(object state) {
			string requestId = (string)state;
			lock (_inflightsByRequestId) {
				// A timer that fires after a response or error has already removed the entry does
				// nothing.
				if (_inflightsByRequestId.ContainsKey(requestId)) {
					InflightRequest inflight = _inflightsByRequestId[requestId];
					inflight.RequestTimer.Dispose();
					if (inflight.OnTimeout != null) {
						inflight.OnTimeout.Invoke();
					}
					_inflightsByRequestId.Remove(requestId);
				}
			}
		}

		/// <summary>
		/// Reads every public instance property of data through its getter, so data must not be
		/// null. A property named Instance, in any letter case, is left out; all other property
		/// values, nulls included, are copied under their exact names.
		/// </summary>
		private Dictionary<string, object> ToDictionary<T> (T data) {
			var dict = new Dictionary<string, object>();
			PropertyInfo[] props = data.GetType().GetProperties();
			if (props!=null && props.Length > 0) {
				for (int i=0, l=props.Length; i<l; i++) {
					string pname = props[i].Name;
					if (! "Instance".Equals(pname, StringComparison.OrdinalIgnoreCase)) {
						dict.Add(props[i].Name, props[i].GetGetMethod().Invoke(data, null));
					}
				}
			}
			return dict;
		}
	} // class MagellanAPI
} // namespace GenesisShared
