/*
 * Extension helpers on documents and content types. Conversions and extension lookup go through
 * ContentTypeConverter, while CanDisplay decides from the content type alone whether content can
 * be shown as text.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public static class ContentTypeExtensions
    {
        public static DocumentContentType DocumentContentType(this IDocument document)
        {
            return ToDocumentContentType(document.ContentType);
        }

        public static DocumentContentType ToDocumentContentType(this ContentType contentType)
        {
            return ContentTypeConverter.ToDocumentContentType(contentType);
        }

        [NotNull]
        public static string FindExtension(this ContentType contentType)
        {
            // When the converter knows no extension, "txt" is returned, so callers always get a
            // non-null value.
            return ContentTypeConverter.FindExtension(contentType) ?? "txt";
        }

        public static bool CanDisplay(this ContentType contentType)
        {
            // True for the three plain-text encodings, XML and HTML; any other content type gives
            // false.
            return IsPlainText(contentType) || contentType == ContentType.Xml || contentType == ContentType.Html;
        }

        private static bool IsPlainText(this ContentType contentType)
        {
            return contentType == ContentType.Plain1251 || contentType == ContentType.Plain866 || contentType == ContentType.PlainUTF8;
        }
    }
}
