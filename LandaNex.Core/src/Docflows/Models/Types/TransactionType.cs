/*
 * Defines the string identifiers for transaction kinds, grouped by nested static classes for each
 * report or request flow. Every value is "urn:transaction:" followed by a group prefix and a kind
 * suffix. Members come in three forms: const fields, get-only properties set once, and
 * expression-bodied properties that return the literal on each read. All three give equal strings,
 * so value comparisons agree whatever the form. No two members in this file share a value, so a
 * matching string points to exactly one member.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    /// <summary>
    /// Transaction type identifiers, compared by exact string value. No code here matches them by
    /// prefix.
    /// </summary>
    public static class TransactionType
    {
        /// <summary>
        /// A const value is copied into the compiled code of every caller, so a change to it
        /// reaches those callers only after they are rebuilt.
        /// </summary>
        public const string Error = "urn:transaction:error";
        public const string ErrorNotification = "urn:transaction:error-notification";
        /// <summary>
        /// A get-only auto-property is set once when the class is initialised. Unlike the consts
        /// above, it cannot be used as a switch case label or an attribute argument.
        /// </summary>
        public static string Unknown { get; } = "urn:transaction:unknown";
        public static string UnknownDocuments { get; } = "urn:transaction:unknown-documents";

        /// <summary>
        /// Covers the report flow: the report itself, then receipts, acceptance results and
        /// processing results, each with its abonent receipt.
        /// </summary>
        public static class Fns534Report
        {
            /// <summary>
            /// Report is a const while the receipts beside it are properties, so within this group
            /// only it and the result kinds below can appear in switch case labels.
            /// </summary>
            public const string Report = "urn:transaction:fns534-report";
            public static string ReceiptDateConfirmationAbonent { get; } = "urn:transaction:fns534-report-receipt-date-confirmation-abonent";
            public static string ReceiptReportCu { get; } = "urn:transaction:fns534-report-receipt-report-cu";

            /// <summary>
            /// This group has three acceptance outcomes, one named 2Ndfl, while the Fns534Ion and
            /// Fns534Submission groups have only positive and negative.
            /// </summary>
            public const string AcceptanceResultPositive = "urn:transaction:fns534-report-acceptance-result-positive";
            public const string AcceptanceResultNegative = "urn:transaction:fns534-report-acceptance-result-negative";
            public const string AcceptanceResult2Ndfl = "urn:transaction:fns534-report-acceptance-result-2ndfl";
            public static string ReceiptAcceptanceResultAbonent { get; } = "urn:transaction:fns534-report-receipt-acceptance-result-abonent";

            /// <summary>
            /// Fns534Report is the only Fns534 group with processing results; the Ion and
            /// Submission groups stop at acceptance.
            /// </summary>
            public const string ProcessingResultOk = "urn:transaction:fns534-report-processing-result-ok";
            public const string ProcessingResultPrecise = "urn:transaction:fns534-report-processing-result-precise";
            public static string ReceiptProcessingResultAbonent { get; } = "urn:transaction:fns534-report-receipt-processing-result-abonent";
        }

        /// <summary>
        /// Every member of this group is a property, so none of its values can serve as a case
        /// label, and code matching them must use equality checks.
        /// </summary>
        public static class Fns534Ion
        {
            public static string Request { get; } = "urn:transaction:fns534-ion-request";
            public static string ReceiptDateConfirmationAbonent { get; } = "urn:transaction:fns534-ion-receipt-date-confirmation-abonent";
            public static string ReceiptRequestCu { get; } = "urn:transaction:fns534-ion-receipt-request-cu";

            public static string AcceptanceResultPositive { get; } = "urn:transaction:fns534-ion-acceptance-result-positive";
            public static string AcceptanceResultNegative { get; } = "urn:transaction:fns534-ion-acceptance-result-negative";
            public static string ReceiptAcceptanceResultAbonent { get; } = "urn:transaction:fns534-ion-receipt-acceptance-result-abonent";

            /// <summary>
            /// Response has its own abonent receipt but no acceptance result after it in this
            /// group.
            /// </summary>
            public static string Response { get; } = "urn:transaction:fns534-ion-response";
            public static string ReceiptResponseAbonent { get; } = "urn:transaction:fns534-ion-receipt-response-abonent";
        }

        /// <summary>
        /// Like Fns534Ion, this group holds only properties.
        /// </summary>
        public static class Fns534Submission
        {
            /// <summary>
            /// The value ends in "-submission-message", not just "-submission", so any comparison
            /// against a hand-built string must use this exact text.
            /// </summary>
            public static string Submission { get; } = "urn:transaction:fns534-submission-message";
            public static string ReceiptDateConfirmationAbonent { get; } = "urn:transaction:fns534-submission-receipt-date-confirmation-abonent";
            public static string ReceiptSubmissionCu { get; } = "urn:transaction:fns534-submission-receipt-cu";

            public static string AcceptanceResultPositive { get; } = "urn:transaction:fns534-submission-acceptance-result-positive";
            public static string AcceptanceResultNegative { get; } = "urn:transaction:fns534-submission-acceptance-result-negative";
            public static string ReceiptAcceptanceResultAbonent { get; } = "urn:transaction:fns534-submission-receipt-acceptance-result-abonent";
        }

        /// <summary>
        /// Holds two protocol generations. The first has positive and negative only, while the V2
        /// set adds precise and reject outcomes, and each generation has its own receipt.
        /// </summary>
        public static class StatReport
        {
            public const string Report = "urn:transaction:stat-report";
            public static string ReceiptReportCu { get; } = "urn:transaction:stat-report-receipt-report-cu";

            public const string ProtocolPositive = "urn:transaction:stat-report-protocol-positive";
            public const string ProtocolNegative = "urn:transaction:stat-report-protocol-negative";
            public const string ProtocolV2Positive = "urn:transaction:stat-report-protocol-v2-positive";
            public const string ProtocolV2Negative = "urn:transaction:stat-report-protocol-v2-negative";
            public const string ProtocolV2Precise = "urn:transaction:stat-report-protocol-v2-precise";
            public const string ProtocolV2Reject = "urn:transaction:stat-report-protocol-v2-reject";
            /// <summary>
            /// The two receipts are properties, while the protocol outcomes above are consts.
            /// </summary>
            public static string ProtocolReceipt { get; } = "urn:transaction:stat-report-protocol-receipt";
            public static string ProtocolV2Receipt { get; } = "urn:transaction:stat-report-protocol-v2-receipt";
        }

        /// <summary>
        /// Every member here is a property, and the group has no receipt kinds.
        /// </summary>
        public static class FssReport
        {
            public static string Report { get; } = "urn:transaction:fss-report";
            public static string AcceptanceResult { get; } = "urn:transaction:fss-report-acceptance-result";
            /// <summary>
            /// This value differs from the top-level Error, so a check against
            /// TransactionType.Error does not match this kind.
            /// </summary>
            public static string Error { get; } = "urn:transaction:fss-report-error";

            public static string ProcessingResultNegative { get; } = "urn:transaction:fss-report-processing-result-negative";
            public static string ProcessingResultSuppositive { get; } = "urn:transaction:fss-report-processing-result-suppositive";
            public static string ProcessingResultPositive { get; } = "urn:transaction:fss-report-processing-result-positive";
        }

        /// <summary>
        /// These members are constants, as the documents extractor switches on them; the others are
        /// initialised properties. String equality compares by value, so comparisons behave the same
        /// for either form.
        /// </summary>
        public static class SfrReport
        {
            /// <summary>
            /// ReportAcknowledgement's value repeats "report" because the kind suffix
            /// "report-acknowledgement" follows the "sfr-report-" prefix. The same pattern holds
            /// for the PfrReport counterpart.
            /// </summary>
            public const string Report = "urn:transaction:sfr-report";
            public const string ReportAcknowledgement = "urn:transaction:sfr-report-report-acknowledgement";

            public const string ProtocolPositive = "urn:transaction:sfr-report-protocol-positive";
            public const string ProtocolSuppositive = "urn:transaction:sfr-report-protocol-suppositive";
            public const string ProtocolProviderReceipt = "urn:transaction:sfr-report-protocol-provider-receipt";
            public const string ProtocolAbonentReceipt = "urn:transaction:sfr-report-protocol-abonent-receipt";

            public const string DeclineNotice = "urn:transaction:sfr-report-decline-notice";
            public const string ImpossibleDeliveryNotice = "urn:transaction:sfr-report-impossible-delivery-notice";
        }

        /// <summary>
        /// ProtocolPositive is shared by both sub-protocols. Only the negative, error and receipt
        /// kinds are split between BPI and EDOK.
        /// </summary>
        public static class PfrReport
        {
            /// <summary>
            /// Expression-bodied properties return the literal on each read. Since C# string
            /// literals are interned, each read yields the same string instance.
            /// </summary>
            public static string Report => "urn:transaction:pfr-report";
            public static string ReportAcknowledgement => "urn:transaction:pfr-report-report-acknowledgement";

            public static string ProtocolPositive => "urn:transaction:pfr-report-protocol-positive";

            /// <summary>
            /// The BPI and EDOK names appear nowhere in the values, which carry only the
            /// "pfr-report-" prefix, so moving a member between these classes leaves its value
            /// unchanged.
            /// </summary>
            public static class BPI
            {
                public static string ProtocolNegative => "urn:transaction:pfr-report-protocol-negative";
                public static string ProtocolReceipt => "urn:transaction:pfr-report-protocol-receipt";
                /// <summary>
                /// As with ReportAcknowledgement, the doubled "report" comes from the
                /// "report-send-error" suffix placed after the group prefix.
                /// </summary>
                public static string SendError => "urn:transaction:pfr-report-report-send-error";
                public static string ProtocolAttachmentsDelete { get; } = "urn:transaction:pfr-report-protocol-attachments-delete";
                public static string ProtocolReceiptSendError { get; } = "urn:transaction:pfr-report-protocol-receipt-send-error";
                public static string UpfrError { get; } = "urn:transaction:pfr-report-upfr-error";
            }

            /// <summary>
            /// Its kinds mirror SfrReport's decline, suppositive, provider receipt, abonent receipt
            /// and impossible-delivery members, with "pfr-report-" in place of "sfr-report-".
            /// </summary>
            public static class EDOK
            {
                public static string DeclineNotice => "urn:transaction:pfr-report-decline-notice";
                public static string ProtocolSuppositive => "urn:transaction:pfr-report-protocol-suppositive";
                public static string ProtocolProviderReceipt => "urn:transaction:pfr-report-protocol-provider-receipt";
                /// <summary>
                /// This member is named differently from the matching SfrReport member,
                /// ProtocolAbonentReceipt, but it follows the same identifier pattern.
                /// </summary>
                public static string AbonentReceipt { get; } = "urn:transaction:pfr-report-protocol-abonent-receipt";
                /// <summary>
                /// Unlike the expression-bodied members above it in EDOK, this member and
                /// AbonentReceipt are set once rather than on each read.
                /// </summary>
                public static string ImpossibleDeliveryNotice { get; } = "urn:transaction:pfr-report-impossible-delivery-notice";
            }
        }
    }
}
