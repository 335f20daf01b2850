/*
 * Converts between ContentType and file extensions, file names, DocumentContentType and Format4
 * content type strings.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IContentTypeConverter
    {
        /// <summary>
        /// ToFileExtension may return null, while GetFromFileName accepts a null file name.
        /// </summary>
        [CanBeNull]
        string ToFileExtension(ContentType contentType);

        ContentType GetFromFileName([CanBeNull] string filename);

        ContentType GetFromFileExtension([NotNull] string extension);

        [NotNull]
        DocumentContentType ToDocumentContentType(ContentType contentType);

        ContentType GetFromFormat4ContentType([NotNull] string contentType);
    }
}
