using System;
using System.Globalization;

namespace Kontur.Forms.PropertiesCollector.Common.Interoperability
{
    /// <summary>
    /// Counts the digits of a number as written without sign or trailing fraction zeros:
    /// 120.50 has 3 integer digits, 1 fraction digit and 4 in total.
    /// </summary>
    public static class DecimalDigits
    {
        public static decimal? GetInteger(decimal? value)
        {
            return value == null ? (decimal?)null : Split(value.Value).integer.Length;
        }

        public static decimal? GetFraction(decimal? value)
        {
            return value == null ? (decimal?)null : Split(value.Value).fraction.Length;
        }

        public static decimal? GetTotal(decimal? value)
        {
            if (value == null)
                return null;
            var (integer, fraction) = Split(value.Value);
            return integer.Length + fraction.Length;
        }

        private static (string integer, string fraction) Split(decimal value)
        {
            var text = Math.Abs(value).ToString(CultureInfo.InvariantCulture);
            var point = text.IndexOf('.');
            if (point < 0)
                return (text, "");
            return (text.Substring(0, point), text.Substring(point + 1).TrimEnd('0'));
        }
    }
}
