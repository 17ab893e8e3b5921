using System.Collections.Generic;
using Newtonsoft.Json;

namespace Genesis.Shared.Portable
{
	/// <summary>
	/// The JSON text of the chat messages that carry API requests and replies.
	/// </summary>
	public static class JsonMessage
	{
		public static string Serialize(object data)
		{
			return JsonConvert.SerializeObject (data);
		}

		/// <summary>
		/// The message's fields by name; null when the text is not a JSON object.
		/// </summary>
		public static Dictionary<string, object> Deserialize(string text)
		{
			try {
				return JsonConvert.DeserializeObject<Dictionary<string, object>> (text);
			} catch (JsonException) {
				return null;
			}
		}
	}
}
