/*
 * Maps media-type strings to DocumentContentType objects. It also picks a media type for a named
 * format-4 content type, falling back to the file name.
 */
using System.Collections.Generic;
using KE.API;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    internal class MediaTypeToDocumentContentTypesConverter : ExternParamsConverter<string, DocumentContentType>
    {
        public MediaTypeToDocumentContentTypesConverter() : base(dictionary)
        {
        }

        public new string GetExtern([NotNull] string format4ContentTypeName, [CanBeNull] string documentFilename)
        {
            // The name is first resolved to a DocumentContentType, which is then looked up in
            // reverse to get its media-type string.
            DocumentContentType documentContentType = DocumentContentTypes.GetDocumentContentType(format4ContentTypeName);
            return GetMediaTypeForDocumentContentType(documentContentType, documentFilename);
        }

        private string GetMediaTypeForDocumentContentType([NotNull] DocumentContentType documentContentType, [CanBeNull] string documentFilename)
        {
            var mediaType = FindExtern(documentContentType);
            // If there is no entry, or only the generic "application/octet-stream" that Unknown
            // maps to, the result falls back to the media type that GetAPIMediaTypesByFilename
            // derives from the file name.
            if (!string.IsNullOrEmpty(mediaType) && mediaType != "application/octet-stream")
                return mediaType;

            return MediaTypeNames.GetAPIMediaTypesByFilename(documentFilename);
        }

        /// <summary>
        /// Unlike MediaTypeToContentTypesConverter, this dictionary uses the default string
        /// comparer, so a media type must match a key exactly, including case and spacing.
        /// </summary>
        private static readonly IDictionary<string, DocumentContentType>
            dictionary = new Dictionary<string, DocumentContentType>
                {
                    {"application/xml", DocumentContentTypes.Xml},
                    {"text/plain; charset=866", DocumentContentTypes.Plain866},
                    {"text/plain; charset=1251", DocumentContentTypes.Plain1251},
                    {"text/html", DocumentContentTypes.Html},
                    {"application/pdf", DocumentContentTypes.Pdf},
                    {"text/rtf", DocumentContentTypes.Rtf},
                    {"application/msword", DocumentContentTypes.Doc},
                    {"application/vnd.ms-excel", DocumentContentTypes.Xls},
                    {"application/octet-stream", DocumentContentTypes.Unknown}
                };
    }
}
