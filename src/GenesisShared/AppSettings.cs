namespace Genesis.Data
{
	/// <summary>
	/// The app's Settings.json: where the calling service and its web pages are.
	/// </summary>
	public class AppSettings
	{
		/// <summary>
		/// The host of the service's chat server, which carries calls and API requests.
		/// </summary>
		public string ServerHost { get; set; }

		public string APIDomain { get; set; }

		public string WebURLBase { get; set; }
	}
}
