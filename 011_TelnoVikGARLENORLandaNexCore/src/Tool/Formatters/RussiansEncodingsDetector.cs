using System.Text;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters
{
    /// <summary>
    /// Tells whether text bytes are in the Windows (1251) or the DOS (866) Russian encoding.
    /// Bytes 0x80-0xAF are letters only in 866, bytes 0xC0-0xDF and 0xF2-0xFF only in 1251; the
    /// encoding with more such bytes wins, and text with none of them counts as 1251.
    /// </summary>
    public class RussiansEncodingsDetector
    {
        /// <summary>
        /// Null for content that is not text (control bytes other than tab, line feed, form feed
        /// and carriage return).
        /// </summary>
        [CanBeNull]
        public Encoding DetectEncoding([NotNull] byte[] content)
        {
            var only866 = 0;
            var only1251 = 0;
            foreach(var b in content)
            {
                if(b < 0x20 && b != 0x09 && b != 0x0A && b != 0x0C && b != 0x0D)
                    return null;
                if(b >= 0x80 && b <= 0xAF)
                    only866++;
                else if((b >= 0xC0 && b <= 0xDF) || b >= 0xF2)
                    only1251++;
            }
            return only866 > only1251 ? RussianEncodings.Enc866 : RussianEncodings.Enc1251;
        }
    }
}
