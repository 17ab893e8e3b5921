using System;

namespace GenesisShared
{
    public static class TimeSpanExtension
    {
        private const string _FormatDurationMS = @"m\:ss";
        private const string _FormatDurationHMS = @"h\:mm\:ss";
        private const string _FormatDurationDHMS = @"d\.hh\:mm\:ss";

        public static string ToCompactString(this TimeSpan duration)
        {
            // Under an hour gives "5:07", under a day gives "1:05:07", and longer gives
            // "2.01:05:07". Hours excludes whole days, so Days is checked first.
            string format = (duration.Days < 1) ? ((duration.Hours < 1) ? _FormatDurationMS : _FormatDurationHMS) : _FormatDurationDHMS;
            return duration.ToString(format);
        }
    }
}
