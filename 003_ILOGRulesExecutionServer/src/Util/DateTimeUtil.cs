using System;
using System.Globalization;

namespace ILOG.Rules.ExecutionServer.Util
{
    /// <summary>
    /// Writes and reads the event times of the trace, as round-trip (ISO 8601) text.
    /// </summary>
    internal static class DateTimeUtil
    {
        private const string FORMAT = "o";

        /// <summary>
        /// The current local time as trace text.
        /// </summary>
        internal static String GetCurrentTime()
        {
            return DateTime.Now.ToString(FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a time written by GetCurrentTime.
        /// </summary>
        internal static DateTime ParseDate(String date)
        {
            return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
