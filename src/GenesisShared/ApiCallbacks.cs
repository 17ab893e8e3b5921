using System.Collections.Generic;

namespace GenesisShared
{
	/// <summary>
	/// A reply of the service to an API request, with its fields by name.
	/// </summary>
	public delegate void SuccessCallback(Dictionary<string, object> response);

	/// <summary>
	/// An error reply: its type, and the reason and message the service gave.
	/// </summary>
	public delegate void ErrorCallback(MagellanAPI.ErrorCode code, string reason, string message);

	/// <summary>
	/// No reply came in time, or the connection was lost first.
	/// </summary>
	public delegate void TimeoutCallback();
}
