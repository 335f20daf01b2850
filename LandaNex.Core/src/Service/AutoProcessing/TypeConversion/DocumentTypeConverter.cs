/*
 * Turns a document into the short name used when it is exported, in two stages: the exchange kind
 * picks a branch, then type tests inside the branch pick the name. The Fns and Ion branches share
 * several names through the nested constants class and write the rest inline. Only the
 * document-to-name direction works, because the reverse method throws for any input.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion
{
    internal class DocumentTypeConverter : ITypeConverter<IDocument, string>
    {
        /// <summary>
        /// Maps a document to its export name, chosen by its exchange kind. The Pfr kind always
        /// throws, and any other unknown kind throws ArgumentException.
        /// </summary>
        public string ConvertFromType(IDocument document)
        {
            // A null document, or a document whose DC is null, throws NullReferenceException here
            // before any kind is checked.
            switch (document.DC.DCType)
            {
            case DCType.Fns:
                return GetFnsDocumentType(document);
            case DCType.Ion:
                return GetFnsIonDocumentType(document);
            case DCType.Pfr:
                return GetPfrDocumentType(document);
            default:
                // Covers every kind not listed above, including integer values cast to DCType that
                // have no named member.
                throw new ArgumentException("Неизвестный тип документооборота");
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, whatever the string, so callers cannot map an
        /// export name back to a document.
        /// </summary>
        public IDocument ConvertToType(string documentType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The order of the checks matters if one document class derives from another, because the
        /// first match wins. Keep base types below their derived types.
        /// </summary>
        private static string GetFnsDocumentType(IDocument document)
        {
            // Names used only in the Fns branch are written inline here; names shared with the Ion
            // branch come from IonAutoExportDocumentNames.
            if (document is Report)
                return "report";
            if (document is DateConfirmationDocument)
                return "reportDateConfirmation";
            if (document is ErrorMessageDocument)
                return IonAutoExportDocumentNames.ErrorMessage;
            // Kept separate from ErrorMessageDocument, so an ErrorNotificationDocument yields
            // "errorNotification", not "errorMessage".
            if (document is ErrorNotificationDocument)
                return "errorNotification";
            // In this branch the positive acceptance result is tested before the negative one. The
            // Ion branch tests them in the opposite order, which only changes results if one class
            // derives from the other.
            if (document is AcceptanceResultPositiveDocument)
                return IonAutoExportDocumentNames.AcceptanceResultPositive;
            if (document is AcceptanceResultNegativeDocument)
                return IonAutoExportDocumentNames.AcceptanceResultNegative;
            if (document is ProcessingResultPositiveDocument)
                return "processingResultPositive";
            if (document is ProcessingResultNegativeDocument)
                return "processingResultNegative";
            if (document is DeliveryNotificationDocument)
                return IonAutoExportDocumentNames.DeliveryNotification;
            // The protocol and registry classes get two distinct names rather than one shared
            // name.
            if (document is AcceptanceResult2NdflProtocolDocument)
                return "acceptanceResult2NdflProtocol";
            if (document is AcceptanceResult2NdflRegistryDocument)
                return "acceptanceResult2NdflRegistry";
            if (document is WarrantDocument)
                return IonAutoExportDocumentNames.Warrant;
            if (document is ReportAttachmentDocument)
                return "reportAttachment";
            // Reached when no test matched, for example for an FnsIonRequestDocument whose
            // exchange kind is Fns. The parameter name in the exception is "document".
            throw new ArgumentException("Неизвестный тип документа", "document");
        }

        /// <summary>
        /// The same DateConfirmationDocument maps to "requestDateConfirmation" here but to
        /// "reportDateConfirmation" in the Fns branch.
        /// </summary>
        private static string GetFnsIonDocumentType(IDocument document)
        {
            if (document is FnsIonRequestDocument)
                return IonAutoExportDocumentNames.Request;
            if (document is FnsIonResponseDocument)
                return IonAutoExportDocumentNames.Response;
            if (document is FnsIonProtocolDocument)
                return IonAutoExportDocumentNames.Protocol;
            if (document is FnsIonRequestAcknowledgementDocument)
                return IonAutoExportDocumentNames.RequestAcknowledgement;
            // Tested after the four Ion-specific classes, so it only wins for documents that are
            // none of them.
            if (document is DateConfirmationDocument)
                return IonAutoExportDocumentNames.RequestDateConfirmation;
            if (document is DeliveryNotificationDocument)
                return IonAutoExportDocumentNames.DeliveryNotification;
            if (document is AcceptanceResultNegativeDocument)
                return IonAutoExportDocumentNames.AcceptanceResultNegative;
            if (document is AcceptanceResultPositiveDocument)
                return IonAutoExportDocumentNames.AcceptanceResultPositive;
            if (document is ErrorMessageDocument)
                return IonAutoExportDocumentNames.ErrorMessage;
            // WarrantDocument gives "warrant" under either exchange kind, through the same shared
            // constant.
            if (document is WarrantDocument)
                return IonAutoExportDocumentNames.Warrant;
            // A Report that reaches this branch lands here and throws, even though the Fns branch
            // maps it to "report".
            throw new ArgumentException("Неизвестный тип документа", "document");
        }

        /// <summary>
        /// Called for the Pfr kind. It has no mapping and throws for any document.
        /// </summary>
        private static string GetPfrDocumentType(IDocument document)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared export names. Changing any of these changes the names that both exchange kinds
        /// produce.
        /// </summary>
        internal static class IonAutoExportDocumentNames
        {
            /// <summary>
            /// Request, Response, Protocol and RequestAcknowledgement are read only by the Ion
            /// branch in this class.
            /// </summary>
            public const string Request = "request";
            public const string Response = "response";
            public const string Protocol = "protocol";
            public const string RequestAcknowledgement = "requestAcknowledgement";
            public const string RequestDateConfirmation = "requestDateConfirmation";
            public const string DeliveryNotification = "deliveryNotification";
            public const string AcceptanceResultNegative = "acceptanceResultNegative";
            public const string AcceptanceResultPositive = "acceptanceResultPositive";
            public const string ErrorMessage = "errorMessage";
            public const string Warrant = "warrant";
        }
    }
}
