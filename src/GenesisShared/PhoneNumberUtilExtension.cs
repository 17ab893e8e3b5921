using System;
using System.Threading.Tasks;
using PhoneNumbers;

namespace GenesisShared
{
	public static class PhoneNumberUtilExtension
	{
		private const string E164Prefix = "+";

		private static char[] _TrimChars = { '+', '0' };

		public static string TrimPhoneNumber(this PhoneNumberUtil util, string phoneNumber)
		{
			// Strips every leading '+' and '0' in any mix, so "+0044123" becomes "44123". A null
			// util or an empty number gives an empty string.
			return (util != null && !string.IsNullOrEmpty(phoneNumber)) ? phoneNumber.TrimStart(_TrimChars) : string.Empty;
		}

		public static string TrimCountryCodeFromPhoneNumber(this PhoneNumberUtil util, string phoneNumber, string countryCode)
		{
			// Strips the code only when the number starts with it, so "15551234" with "1" gives
			// "5551234". In every other case the input is returned unchanged, null included.
			return (string.IsNullOrEmpty(phoneNumber) || string.IsNullOrEmpty(countryCode) || !phoneNumber.StartsWith(countryCode)) ? phoneNumber : phoneNumber.Substring(countryCode.Length);
		}

		public static PhoneNumber ParsePhoneNumber(this PhoneNumberUtil util, string phoneNumber, string region = null)
		{
			try
			{
				// Without a region, Parse can only find the country from a leading '+', so one is
				// added when it is missing.
				if (string.IsNullOrEmpty(region))
				{
					phoneNumber = FormatCountryCode(util, phoneNumber);
				}

				return util.Parse(phoneNumber, region);
			}
			catch (NumberParseException)
			{
			}

			// Unparseable input gives null rather than an exception, so callers must check the
			// result.
			return null;
		}

		public static PhoneNumber ParseAndPolyFormat(this PhoneNumberUtil util, string rawNumber, out string displayNumber, out string dialNumber)
		{
			// Parses against the device locale country. Parse errors are not caught here and reach
			// the caller.
			PhoneNumber parsedNumber = util.ParseAndKeepRawInput(rawNumber, StateHub.Instance.Device.LocaleCountryCode);

			PolyFormat(util, parsedNumber, out displayNumber, out dialNumber);

			return parsedNumber;
		}

		public static void PolyFormat(this PhoneNumberUtil util, PhoneNumber parsedNumber, out string displayNumber, out string dialNumber)
		{
			displayNumber = FormatForDisplay(util, parsedNumber);
			dialNumber = FormatForDialing(util, parsedNumber);
		}

		public static string FormatForDisplay(this PhoneNumberUtil util, PhoneNumber parsedNumber)
		{
			// Joins the country code to the national form, e.g. "+1 (201) 555-0123".
			return string.Format("+{0} {1}", parsedNumber.CountryCode, util.Format(parsedNumber, PhoneNumberFormat.NATIONAL));
		}

		public static string FormatForDisplayNoSpace(this PhoneNumberUtil util, string countryDialCode, string nationalNumber)
		{
			return string.Format("+{0}{1}", countryDialCode, nationalNumber);
		}

		public static string FormatForDialing(this PhoneNumberUtil util, PhoneNumber parsedNumber)
		{
			string dialNumber = util.Format(parsedNumber, PhoneNumberFormat.E164);
			// E164 output always starts with '+', so this leaves digits only: "+12015550123"
			// becomes "12015550123".
			return dialNumber.Substring(1); // Chop off E164 prefix
		}

		public static bool ValidatePhoneNumber(this PhoneNumberUtil util, PhoneNumber phoneNumber)
		{
			return util != null && phoneNumber != null && util.IsValidNumber(phoneNumber);
		}

		public static string FormatCountryCode(this PhoneNumberUtil source, string countryCode)
		{
			// Adds '+' only when absent, so null or empty input gives just "+".
			string prefix = (!string.IsNullOrEmpty(countryCode) && countryCode.StartsWith(E164Prefix)) ? string.Empty : E164Prefix;

			return prefix + countryCode;
		}

		public static Task<string> LocatePhoneNumber(this PhoneNumberUtil util, PhoneNumber number)
		{
			// Geocoding runs on the thread pool. An invalid number, or one with no description,
			// gives the localized "Location Unknown".
			return Task.Run(() =>
				{
					string location = string.Empty;

					if (util.IsValidNumber(number))
					{
						PhoneNumberOfflineGeocoder geocoder = PhoneNumberOfflineGeocoder.GetInstance();
						string localeRegion = StateHub.Instance.Device.LocaleCountryCode;
							
                        if (string.IsNullOrEmpty(localeRegion))
                        {
                            // No locale region, default to US
                            localeRegion = "US";
                        }

						string numberRegion = util.GetRegionCodeForNumber(number);
						if (string.IsNullOrEmpty(numberRegion))
						{
							// Unknown number, set to US number
							numberRegion = "US";
						}
						location = geocoder.GetDescriptionForValidNumber(number, Locale.English);
						// The country name is appended only when the number's region differs from
						// the device region and the description does not already contain it.
						if (localeRegion != numberRegion) // SavvyUser account locale region vs. contact locale region
						{
							string regionName = new Locale(String.Empty, numberRegion).GetDisplayCountry(Locale.English.Language);
							if (!string.IsNullOrEmpty(regionName) && !location.Contains(regionName)) // If the contact region not already there
							{
								if (string.IsNullOrEmpty(location))	// Can happen with long distance calls to a foreign country
								{
									location = regionName;
								}
								else
								{
									location = string.Format("{0}, {1}", location, regionName);
								}
							}						
						}
					}

					return (!string.IsNullOrEmpty(location)) ? location : "Location Unknown".T("LocationUnknown");
				});
		}

		public static async Task InitPhoneNumberUtil()
		{
			PhoneNumberUtil util = PhoneNumberUtil.GetInstance();
			// Warms up the library at startup so the first real lookup avoids the loading cost.
			util.GetAsYouTypeFormatter("US"); // Preload US version, so donot need to do this for every time.

			await util.LocatePhoneNumber(util.GetExampleNumber("US")); // Makes sure country code profile is loaded/cached
		}
     }
}
