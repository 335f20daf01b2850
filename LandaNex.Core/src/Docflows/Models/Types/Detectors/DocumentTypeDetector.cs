/*
 * Classifies documents in two ways: DetectFor maps a concrete FSS document object to its
 * DocumentType.Fss identifier, and the Is predicates test a LandaNexDocument by the prefix of its
 * Type string. Each method throws ArgumentNullException on a null document, and the predicates
 * also need a non-null Type, since StartsWith is called on it.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors
{
    public class DocumentTypeDetector : IDocumentTypeDetector
    {
        public string DetectFor(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));

            // Checks run in order and the first match wins, so if one of these classes derives
            // from another, the derived class must be tested first.
            if (document is FssReportDocument)
                return DocumentType.Fss.Report;
            if (document is FssReportConfirmationDocument)
                return DocumentType.Fss.DateConfirmation;
            if (document is FssErrorDocument)
                return DocumentType.Fss.Error;
            if (document is FssErrorReceiptDocument)
                return DocumentType.Fss.ErrorReceipt;
            if (document is FssReceiptDocument)
                return DocumentType.Fss.Receipt;

            // Any non-FSS IDocument, or an FSS class not listed above, throws with its runtime
            // type name in the message.
            throw new ArgumentException("Неизвестный тип документа: '" + document.GetType().Name + "'", nameof(document));
        }

        public bool IsFns534ReportDocument(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // The prefix covers every DocumentType.Fns534 identifier, such as the receipt and
            // attachment, and not just the report itself; the fns534-ion and fns534-submission
            // identifiers do not share it.
            return document.Type.StartsWith("urn:document:fns534-report");
        }

        public bool IsStatDocument(LandaNexDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return document.Type.StartsWith("urn:document:stat-report");
        }

        public bool IsFssDocument(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            return document.Type.StartsWith("urn:document:fss-report");
        }

        public bool IsFns534IonDocument(LandaNexDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return document.Type.StartsWith("urn:document:fns534-ion");
        }

        public bool IsFns534SubmissionDocument(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            return document.Type.StartsWith("urn:document:fns534-submission");
        }

        public bool IsSfrReportDocument(LandaNexDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return document.Type.StartsWith("urn:document:sfr-report");
        }

        public bool IsPfrDocument(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // Matches every DocumentType.PfrReport identifier, BPI and EDOK alike, because each
            // one begins with this prefix, which is also the BPI Bunch value.
            return document.Type.StartsWith("urn:document:pfr-report");
        }
    }
}
