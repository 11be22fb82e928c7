using System;
using System.Globalization;

namespace StaRTS.Utils
{
    /// <summary>
    /// Date helpers for static data times.
    /// </summary>
    public static class DateUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        /// <summary>Seconds from 1970-01-01; the date's clock is read as UTC.</summary>
        public static int GetSecondsFromEpoch(DateTime date)
        {
            return (int)(date - Epoch).TotalSeconds;
        }

        /// <summary>Seconds from 1970-01-01 of a static data date "HH:mm,dd-MM-yyyy" read as UTC.</summary>
        public static int GetSecondsFromEpoch(string date)
        {
            return GetSecondsFromEpoch(DateTime.ParseExact(date, "HH:mm,dd-MM-yyyy", CultureInfo.InvariantCulture));
        }
    }
}
