/*
 * Returns the RussianEncodings encoding that matches Plain1251 or Plain866, and null for any other
 * content type, so callers must handle the null case.
 */
using System.Text;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public static class TextContentTypeConverter
    {
        [CanBeNull]
        public static Encoding FindTextEncoding(ContentType contentType)
        {
            if(contentType == ContentType.Plain1251) return TelnoVik.GARLENOR.LandaNex.Tools.RussianEncodings.Enc1251;
            if(contentType == ContentType.Plain866) return TelnoVik.GARLENOR.LandaNex.Tools.RussianEncodings.Enc866;
            return null;
        }
    }
}
