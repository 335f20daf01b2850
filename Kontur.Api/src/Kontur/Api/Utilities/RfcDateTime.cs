using System;
using System.Globalization;

namespace Kontur.Api.Utilities
{
    /// <summary>
    /// Date and time in the RFC 3339 form, always written in UTC: "2024-03-05T14:07:09.1234567Z".
    /// </summary>
    public static class RfcDateTime
    {
        public static string ToString(DateTime value)
        {
            return value.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A value with no offset is taken as UTC; the result is in UTC.
        /// </summary>
        public static DateTime Parse(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
