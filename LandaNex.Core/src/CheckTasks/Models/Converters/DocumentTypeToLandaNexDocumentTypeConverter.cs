/*
 * Maps the API client's DocumentType to LandaNexDocumentType for the three known kinds: report,
 * warrant and attachment. Every other value becomes Unknown rather than causing an error, so
 * callers should be ready for it.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class DocumentTypeToLandaNexDocumentTypeConverter : IDocumentTypeToLandaNexDocumentTypeConverter
    {
        public LandaNexDocumentType Convert(DocumentType documentType)
        {
            switch(documentType)
            {
            case DocumentType.Report:
                return LandaNexDocumentType.Report;
            case DocumentType.Warrant:
                return LandaNexDocumentType.Warrant;
            case DocumentType.Attachment:
                return LandaNexDocumentType.Attachment;
            default:
                return LandaNexDocumentType.Unknown;
            }
        }
    }
}
