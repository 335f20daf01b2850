/*
 * Instance wrapper that forwards each call to the static methods of the same-named class in the
 * Data.DocumentCirculations namespace, so callers can depend on IContentTypeConverter.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool {
    public class ContentTypeConverter : IContentTypeConverter {
        public string ToFileExtension(ContentType contentType) {
            // The qualified name is required because an unqualified ContentTypeConverter here
            // would resolve to this class.
            return Data.DocumentCirculations.ContentTypeConverter.FindExtension(contentType);
        }

        public ContentType GetFromFileName(string filename) {
            return Data.DocumentCirculations.ContentTypeConverter.GetContentTypeFromFilename(filename);
        }


        public ContentType GetFromFileExtension(string extension) {
            return Data.DocumentCirculations.ContentTypeConverter.GetContentTypeFromFileExtension(extension);
        }

        public DocumentContentType ToDocumentContentType(ContentType contentType) {
            return Data.DocumentCirculations.ContentTypeConverter.ToDocumentContentType(contentType);
        }

        public ContentType GetFromFormat4ContentType(string contentType) {
            return Data.DocumentCirculations.ContentTypeConverter.GetContentTypeFromString(contentType);
        }
    }
}
