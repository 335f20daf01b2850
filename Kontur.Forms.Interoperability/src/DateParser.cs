/*
 * Parses form dates by trying each fixed format exactly against the trimmed text with invariant
 * culture. A null value fails and gives the default date.
 */
using System;
using System.Globalization;

namespace Kontur.Forms.Interoperability
{
    /// <summary>
    /// Parses dates as forms write them: "dd.MM.yyyy" or ISO "yyyy-MM-dd".
    /// </summary>
    public static class DateParser
    {
        private static readonly string[] formats = { "dd.MM.yyyy", "d.M.yyyy", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss" };

        public static bool TryParse(string value, out DateTime result)
        {
            if (value == null)
            {
                result = default(DateTime);
                return false;
            }
            // Trimming lets " 05.03.2024 " parse, and d.M.yyyy also takes "5.3.2024".
            return DateTime.TryParseExact(value.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
        }
    }
}
