/*
 * Lists the attachment file names recorded in a report's formats document as pairs of attachment
 * type and file name. The proxy overload loads the formats document through
 * formatsDocumentGetter.TryGet and delegates to the document overload. The document overload walks
 * AttachmentTypes in a fixed order, reads the matching AdditionalProperties value through a
 * switch, and keeps every non-null value. A null document yields an empty list, so the output is
 * never null, and its order always follows AttachmentTypes.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ReportAttachments
{
    public class FormatsAttachmentFileNamesExtractor : IAttachmentFileNamesExtractor
    {
        /// <summary>
        /// This list decides which types are examined and in what order they appear in the output.
        /// A new ReportAttachmentType must be added both here and in the switch below. If it is
        /// missing here it is silently skipped; if it is listed here without a case, every call
        /// throws ArgumentException.
        /// </summary>
        private static readonly List<ReportAttachmentType> AttachmentTypes = new List<ReportAttachmentType>
        {
            ReportAttachmentType.ExplanatoryNote,
            ReportAttachmentType.AuditReport,
            ReportAttachmentType.AuditingUnionsStatement,
            ReportAttachmentType.PurchaseBook,
            ReportAttachmentType.AdditionalPurchaseBook,
            ReportAttachmentType.SalesBook,
            ReportAttachmentType.AdditionalSalesBook,
            ReportAttachmentType.InvoiceLog,
            ReportAttachmentType.ReceivedInvoiceLog,
            ReportAttachmentType.PersonIssuedInvoice,
            ReportAttachmentType.Annotation,
            ReportAttachmentType.EquityChange,
            ReportAttachmentType.CashFlow,
            ReportAttachmentType.Clarification,
            ReportAttachmentType.MeansForActivities,                        
        };

        private readonly IFormatsDocumentGetter formatsDocumentGetter;

        public FormatsAttachmentFileNamesExtractor(IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
        }

        /// <summary>
        /// When TryGet yields null, the document overload returns an empty list, so callers need no
        /// separate null check.
        /// </summary>
        public IList<KeyValuePair<ReportAttachmentType, string>> GetReportAttachmentFilenames(IDocumentProxy reportFileProxy)
        {
            return GetReportAttachmentFilenames(formatsDocumentGetter.TryGet(reportFileProxy));
        }

        public IList<KeyValuePair<ReportAttachmentType, string>> GetReportAttachmentFilenames(LandaNexDocument formatsDocument)
        {
            var result = new List<KeyValuePair<ReportAttachmentType, string>>();
            // Returns an empty list instead of null, so callers can iterate without checking.
            if(formatsDocument == null)
            {
                return result;
            }
            foreach(var attachmentType in AttachmentTypes)
            {
                var additionalProperty = GetAdditionalProperty(attachmentType, formatsDocument);
                // Only null is filtered out, so an empty string is still returned as a name. For
                // example, ExplanatoryNote "a.pdf", SalesBook null and CashFlow "" give
                // [(ExplanatoryNote, "a.pdf"), (CashFlow, "")].
                if(additionalProperty != null)
                {
                    result.Add(new KeyValuePair<ReportAttachmentType, string>(attachmentType, additionalProperty));
                }
            }
            return result;
        }

        /// <summary>
        /// Maps each attachment type to the AdditionalProperties member of the same name, one case
        /// per value in AttachmentTypes.
        /// </summary>
        private string GetAdditionalProperty(ReportAttachmentType attachmentType, LandaNexDocument formatsDocument)
        {
            switch (attachmentType)
            {
                case ReportAttachmentType.ExplanatoryNote:
                    return formatsDocument.AdditionalProperties.ExplanatoryNote;
                case ReportAttachmentType.AuditReport:
                    return formatsDocument.AdditionalProperties.AuditReport;
                case ReportAttachmentType.AuditingUnionsStatement:
                    return formatsDocument.AdditionalProperties.AuditingUnionsStatement;
                case ReportAttachmentType.PurchaseBook:
                    return formatsDocument.AdditionalProperties.PurchaseBook;
                case ReportAttachmentType.AdditionalPurchaseBook:
                    return formatsDocument.AdditionalProperties.AdditionalPurchaseBook;
                case ReportAttachmentType.SalesBook:
                    return formatsDocument.AdditionalProperties.SalesBook;
                case ReportAttachmentType.AdditionalSalesBook:
                    return formatsDocument.AdditionalProperties.AdditionalSalesBook;
                case ReportAttachmentType.InvoiceLog:
                    return formatsDocument.AdditionalProperties.InvoiceLog;
                case ReportAttachmentType.ReceivedInvoiceLog:
                    return formatsDocument.AdditionalProperties.ReceivedInvoiceLog;
                case ReportAttachmentType.PersonIssuedInvoice:
                    return formatsDocument.AdditionalProperties.PersonIssuedInvoice;
                case ReportAttachmentType.Annotation:
                    return formatsDocument.AdditionalProperties.Annotation;
                case ReportAttachmentType.EquityChange:
                    return formatsDocument.AdditionalProperties.EquityChange;
                case ReportAttachmentType.CashFlow:
                    return formatsDocument.AdditionalProperties.CashFlow;
                case ReportAttachmentType.Clarification:
                    return formatsDocument.AdditionalProperties.Clarification;
                case ReportAttachmentType.MeansForActivities:
                    return formatsDocument.AdditionalProperties.MeansForActivities;
                default:
                    // Reached only when AttachmentTypes holds a value without a case here. It
                    // makes a missing mapping fail loudly instead of being skipped.
                    throw new ArgumentException(string.Format("Unknown value '{0}'", attachmentType));
            }
        }
    }
}
