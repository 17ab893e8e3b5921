using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NLog;

namespace GenesisShared
{
	/// <summary>
	/// The service's calling rates: every country with its destinations, in the order and sections
	/// the indexed country list shows. Rates are in ten-thousandths of a currency unit per minute,
	/// as balances are.
	/// </summary>
	public class C3Rate
	{
		private static Logger logger = LogManager.GetLogger ("C3Rate");
		private const string Currency = "USD";

		public C3Rate ()
		{
			AllCountries = new List<C3Country> ();
			SectionTitles = new List<string> ();
			SectionPositions = new List<int> ();
		}

		public List<C3Country> AllCountries { get; private set; }

		/// <summary>
		/// The first letters of the countries' names, each once.
		/// </summary>
		public List<string> SectionTitles { get; private set; }

		/// <summary>
		/// Where each section starts in AllCountries.
		/// </summary>
		public List<int> SectionPositions { get; private set; }

		/// <summary>
		/// Loads the rates once; a failure leaves the lists as they were.
		/// </summary>
		public async Task LoadRatesAsync()
		{
			if (AllCountries.Count > 0) {
				return;
			}
			try {
				var summary = await new MagellanAPI ().GetRateSummaryAsync (Currency);
				var countries = (summary ["Rates"] as JArray).ToObject<List<C3Country>> ();
				AllCountries = countries.OrderBy (c => c.LocalizedName, StringComparer.CurrentCultureIgnoreCase).ToList ();
				SectionTitles = new List<string> ();
				SectionPositions = new List<int> ();
				for (int i = 0; i < AllCountries.Count; i++) {
					var letter = AllCountries [i].LocalizedName.Substring (0, 1).ToUpperInvariant ();
					if (SectionTitles.Count == 0 || SectionTitles [SectionTitles.Count - 1] != letter) {
						SectionTitles.Add (letter);
						SectionPositions.Add (i);
					}
				}
			} catch (Exception e) {
				logger.Error ("LoadRatesAsync: {0}", e.Message);
			}
		}

		/// <summary>
		/// A per-minute rate as the user reads it: in currency units, e.g. 200 gives "$0.02/min",
		/// or in cents with addCents, e.g. 200 gives "2¢/min" and 1234 gives "12.34¢/min".
		/// </summary>
		public static string FormatCallingRate(int rate, bool addCents = false)
		{
			return addCents
				? string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0:0.##}¢/min", rate / 100m)
				: string.Format (System.Globalization.CultureInfo.InvariantCulture, "${0:0.00##}/min", rate / 10000m);
		}
	}
}
