/*
 * Exposes Encodings.UTF8 as the content encoding for transformation results, read again on each
 * access.
 */
using System.Text;

using LandaNex.Common.Tools.Misc;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public static class XsltConstant
    {
        public static class TransformationResult
        {
            public static Encoding ContentEncoding => Encodings.UTF8;
        }
    }
}
