/*
 * Extension that detects a byte array's content type by handing the array and the candidate types
 * to a new ContentTypeDetector on each call.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class ByteArrayExtensionsForCore
    {
        public static ContentType DetectContentType([NotNull] this byte[] array, [NotNull] params ContentType[] probablyTypes)
        {
            var contentTypeDetector = new ContentTypeDetector();
            return contentTypeDetector.GetContentType(array, probablyTypes);
        }
    }
}
