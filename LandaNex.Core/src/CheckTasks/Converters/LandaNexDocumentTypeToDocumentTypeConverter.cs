/*
 * Picks the document type string for a checked document from two inputs. The document kind
 * (report, warrant or attachment) selects the helper, and the DCType of the dc selects the
 * DocumentType constant inside it. Each combination either maps to a constant or throws.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class LandaNexDocumentTypeToDocumentTypeConverter : IKELiteDocumentTypeToDocumentTypeConverter
    {
        /// <summary>
        /// dc must be non-null. An unknown document kind throws ArgumentException with the value in
        /// its message. For example, Warrant with an Sfr dc reaches GetWarrantType and throws
        /// WrongDCTypeArgumentException there.
        /// </summary>
        public string Convert(LandaNexDocumentType documentType, IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            switch (documentType)
            {
                case LandaNexDocumentType.Report:
                    return GetReportType(dc);
                case LandaNexDocumentType.Warrant:
                    return GetWarrantType(dc);
                case LandaNexDocumentType.Attachment:
                    return GetAttachmentType(dc);
                default:
                    throw new ArgumentException($"Неподдерживаемый тип документа: '{documentType}'");
            }
        }

        /// <summary>
        /// For a report, Fns534Submission yields the Message constant rather than a Report one.
        /// </summary>
        private string GetReportType(IDC dc)
        {
            switch (dc.DCType)
            {
                case DCType.Fns:
                    return DocumentType.Fns534.Report;
                case DCType.Fns534Submission:
                    return DocumentType.Fns534Submission.Message;
                case DCType.Sfr:
                    return DocumentType.SfrReport.ReportDocument;
                default:
                    throw new WrongDCTypeArgumentException(dc);
            }
        }

        /// <summary>
        /// Only Fns and Fns534Submission have a warrant type; Sfr and any other DCType throw
        /// WrongDCTypeArgumentException.
        /// </summary>
        private string GetWarrantType(IDC dc)
        {
            switch (dc.DCType)
            {
                case DCType.Fns:
                    return DocumentType.Fns534.Warrant;
                case DCType.Fns534Submission:
                    return DocumentType.Fns534Submission.Warrant;
                default:
                    throw new WrongDCTypeArgumentException(dc);
            }
        }

        /// <summary>
        /// All three supported DCTypes have an attachment type; any other DCType throws.
        /// </summary>
        private string GetAttachmentType(IDC dc)
        {
            switch (dc.DCType)
            {
                case DCType.Fns:
                    return DocumentType.Fns534.Attachment;
                case DCType.Fns534Submission:
                    return DocumentType.Fns534Submission.Attachment;
                case DCType.Sfr:
                    return DocumentType.SfrReport.Attachment;
                default:
                    throw new WrongDCTypeArgumentException(dc);
            }
        }
    }
}
