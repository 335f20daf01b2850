/*
 * Decodes a document's whole content stream to text, falling back to Encoding.Default when no
 * encoding is given; the stream is disposed after decoding.
 */
using System;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class DocumentTextExtensions
    {
        [Obsolete("Use DocumentTextGetter.GetText")]
        public static string GetText([NotNull] this IDocument document, [CanBeNull] Encoding encoding)
        {
            encoding = encoding ?? Encoding.Default;
            using (var stream = document.GetContentStream())
                return stream.DecodeString(encoding, true);
        }
    }
}
