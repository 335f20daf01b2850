using System.Globalization;

namespace Kontur.Forms.Interoperability
{
    /// <summary>
    /// Parses numbers as forms write them: invariant digits with '.' or ',' as the decimal separator.
    /// </summary>
    public static class DecimalParser
    {
        private const NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

        public static bool TryParseDecimal(string value, out decimal result)
        {
            if (value == null)
            {
                result = 0;
                return false;
            }
            return decimal.TryParse(value.Replace(',', '.'), styles, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// A fraction is written "numerator/denominator" (e.g. "1/4" gives 0.25) or as a plain number.
        /// </summary>
        public static bool TryParseFraction(string value, out decimal result)
        {
            result = 0;
            if (value == null)
                return false;
            var slash = value.IndexOf('/');
            if (slash < 0)
                return TryParseDecimal(value, out result);
            if (!TryParseDecimal(value.Substring(0, slash), out var numerator) ||
                !TryParseDecimal(value.Substring(slash + 1), out var denominator) || denominator == 0)
                return false;
            result = numerator / denominator;
            return true;
        }
    }
}
