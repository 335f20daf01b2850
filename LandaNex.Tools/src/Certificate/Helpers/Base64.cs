/*
 * Converts between bytes and Base64 text with the BouncyCastle encoder. On decode it accepts
 * PEM-style input by stripping NUL characters, line breaks and the BEGIN/END armor lines.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Asn1;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers
{
    public static class Base64
    {
        internal static string Encode(Asn1Encodable asn1)
        {
            return Encode(asn1.GetEncoded());
        }

        public static string Encode(byte[] bytes)
        {
            var encoded = Org.BouncyCastle.Utilities.Encoders.Base64.Encode(bytes);
            return Encoding.ASCII.GetString(encoded);
        }

        public static byte[] Decode(string base64)
        {
            base64 = base64.Replace("\0", string.Empty);
            // Line breaks are removed first so the header, body and footer sit on one line for the
            // two patterns below. Example: "-----BEGIN CERTIFICATE-----\nMIIB\n-----END
            // CERTIFICATE-----\n" becomes "MIIB".
            base64 = Regex.Replace(base64, @"\r?\n", string.Empty);
            base64 = Regex.Replace(base64, @"(^-{5}BEGIN .*?-{5})?", string.Empty);
            // Drops the END marker and everything after it.
            base64 = Regex.Replace(base64, @"(-{5}END .*?-{5}.*)?", string.Empty);
            // Input left empty after stripping, such as bare armor lines, yields null instead of
            // an empty array.
            if(base64.Length <= 0)
                return null;
            return Org.BouncyCastle.Utilities.Encoders.Base64.Decode(base64);
        }

        public static byte[] Decode(byte[] base64)
        {
            return Decode(Encoding.ASCII.GetString(base64));
        }

        public static byte[] Decode(Stream base64)
        {
            // Sizes the buffer from Length, so the stream must support seeking.
            var bytes = new byte[base64.Length];
            base64.Read(bytes, 0, bytes.Length);
            return Decode(bytes);
        }
    }
}
