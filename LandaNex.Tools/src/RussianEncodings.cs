/*
 * Shared encoding and culture instances: code pages 866 and 1251, UTF-8 with and without a byte
 * order mark, and the ru-RU culture.
 */
using System.Globalization;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class RussianEncodings
    {
        public static readonly Encoding Enc866 = Encoding.GetEncoding(866);
        public static readonly Encoding Enc1251 = Encoding.GetEncoding(1251);
        public static readonly Encoding UTF8NoBOM = new UTF8Encoding(false);
        public static readonly Encoding UTF8WithBOM = new UTF8Encoding(true);
        public static readonly CultureInfo CultureInfo = CultureInfo.GetCultureInfo("ru-RU");
    }
}
