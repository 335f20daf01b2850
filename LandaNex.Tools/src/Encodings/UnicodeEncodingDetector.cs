/*
 * Identifies a Unicode encoding from the byte order mark at the start of the content; null, empty
 * or unmarked content gives null.
 */
using System.Linq;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings
{
    public class UnicodeEncodingDetector : IUnicodeEncodingDetector
    {
        public Encoding TryDetectUsingBOM(byte[] content)
        {
            if (content == null || content.Length == 0)
                return null;
            return unicodeEncodings.FirstOrDefault(encoding => content.StartsWith(encoding.GetPreamble()));
        }

        /// <summary>
        /// Order matters: UTF-32 little-endian comes before UTF-16 little-endian, whose shorter
        /// mark is a prefix of the UTF-32 one.
        /// </summary>
        private readonly Encoding[] unicodeEncodings =
            {
                Encoding.UTF32,
                new UTF32Encoding(true, true),
                Encoding.UTF8,
                Encoding.Unicode,
                Encoding.BigEndianUnicode
            };
    }
}
