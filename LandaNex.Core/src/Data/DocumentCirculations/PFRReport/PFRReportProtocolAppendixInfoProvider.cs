/*
 * Resolves a file name and content type for a protocol appendix without letting exceptions escape.
 * The name comes from the parent protocol's entry for the document id, or else is built from the
 * assigned content type. The content type is the assumed one when known, else read from the file
 * name, else detected from the content, with Plain1251 as the last fallback. Any exception along
 * the way yields Unknown.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolAppendixInfoProvider
    {
        public string GetFilenameSafely(Guid documentId, IPFRReportBPIProtocolDocument parentDocument, ContentType assignedContentType)
        {
            // A null parent, an empty name and any exception during the search all give null here,
            // so the generated name is used.
            return TryFindAppendixFilenameInProtocol(documentId, parentDocument) ?? GetFilenameByContentType(assignedContentType);
        }

        public ContentType GetContentTypeSafely(ContentType assumedContentType, string protocolAppendixFilename, IDocumentContent protocolAppendixContent)
        {
            try
            {
                return GetContentType(assumedContentType, protocolAppendixFilename, protocolAppendixContent);
            }
            catch
            {
                return ContentType.Unknown;
            }
        }

        private string TryFindAppendixFilenameInProtocol(Guid documentId, IPFRReportBPIProtocolDocument parentDocument)
        {
            try
            {
                return FindAppendixFilenameInProtocol(documentId, parentDocument);
            }
            catch
            {
                return null;
            }
        }

        private string FindAppendixFilenameInProtocol(Guid documentId, IPFRReportBPIProtocolDocument parentDocument)
        {
            if (parentDocument == null)
                return null;
            var filename = parentDocument.FindAppendixFilename(documentId);
            if (!string.IsNullOrEmpty(filename))
                return filename;
            return null;
        }

        private string GetFilenameByContentType(ContentType contentType)
        {
            // Types with no known extension fall back to "txt", giving "Безымянное.txt".
            var extension = ContentTypeConverter.FindExtension(contentType) ?? "txt";
            return "Безымянное." + extension;
        }

        private ContentType GetContentType(ContentType assumedContentType, string protocolAppendixFilename, IDocumentContent protocolAppendixContent)
        {
            if (assumedContentType != ContentType.Unknown)
                return assumedContentType;
            // Without a file name the content is never inspected, even if it could be detected.
            if (string.IsNullOrEmpty(protocolAppendixFilename))
                return ContentType.Unknown;
            var detectedContentType = ContentTypeConverter.GetContentTypeFromFilename(protocolAppendixFilename);
            if (detectedContentType != ContentType.Unknown)
                return detectedContentType;
            // Reached only when the file name maps to no type; the content is given the 866 and
            // 1251 plain codepage types as candidates.
            detectedContentType = protocolAppendixContent.GetContent().DetectContentType(ContentType.Plain866, ContentType.Plain1251);
            return detectedContentType == ContentType.Unknown ? ContentType.Plain1251 : detectedContentType;
        }
    }
}
