/*
 * Groups document type identifiers by docflow family in nested static classes, with four
 * family-neutral values at the top level. Transactions look documents up by exact string equality,
 * while DocumentTypeDetector classifies them by prefix, so each family's values share one prefix:
 * fns534-report, fns534-ion, stat-report, fss-report, fns534-submission, sfr-report or pfr-report.
 * A new identifier added to a family must keep that prefix, or the detector's predicate for the
 * family will not recognise it.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    public static class DocumentType
    {
        /// <summary>
        /// The top-level values carry none of the family prefixes, so every DocumentTypeDetector
        /// predicate returns false for them.
        /// </summary>
        public static string Unknown { get; } = "urn:document:unknown";
        public static string Error { get; } = "urn:document:error";
        public static string ErrorNotification { get; } = "urn:document:error-notification";
        public static string Signature { get; } = "urn:document:signature";

        /// <summary>
        /// Every value here starts with the fns534-report prefix that IsFns534ReportDocument tests,
        /// so all of them, from the description and warrant to the receipts and 2ndfl acceptance
        /// results, count as FNS 534 report documents.
        /// </summary>
        public static class Fns534
        {
            public static string Report { get; } = "urn:document:fns534-report";
            public static string Description { get; } = "urn:document:fns534-report-description";
            public static string Warrant { get; } = "urn:document:fns534-report-warrant";
            public static string DateConfirmation { get; } = "urn:document:fns534-report-date-confirmation";
            /// <summary>
            /// The positive and negative acceptance results and the ok and precise processing
            /// results are distinct strings, so a lookup must name the exact outcome it expects.
            /// </summary>
            public static string AcceptanceResultPositive { get; } = "urn:document:fns534-report-acceptance-result-positive";
            public static string AcceptanceResultNegative { get; } = "urn:document:fns534-report-acceptance-result-negative";
            public static string ProcessingResultOk { get; } = "urn:document:fns534-report-processing-result-ok";
            public static string ProcessingResultPrecise { get; } = "urn:document:fns534-report-processing-result-precise";
            public static string Receipt { get; } = "urn:document:fns534-report-receipt";
            public static string AcceptanceResult2NdflProtocol { get; } = "urn:document:fns534-report-acceptance-result-2ndfl-protocol";
            public static string AcceptanceResult2NdflRegistry { get; } = "urn:document:fns534-report-acceptance-result-2ndfl-registry";
            public static string Attachment { get; } = "urn:document:fns534-report-attachment";
            public static string AttachmentInfo { get; } = "urn:document:fns534-report-attachment-info";
        }

        /// <summary>
        /// Values begin with fns534-ion, which IsFns534IonDocument tests; none of them matches the
        /// fns534-report prefix, because the texts diverge right after fns534-.
        /// </summary>
        public static class Fns534Ion
        {
            public static string Request { get; } = "urn:document:fns534-ion-request";
            public static string DateConfirmation { get; } = "urn:document:fns534-ion-date-confirmation";
            public static string Description { get; } = "urn:document:fns534-ion-description";
            public static string Warrant { get; } = "urn:document:fns534-ion-warrant";
            public static string AcceptanceResultPositive { get; } = "urn:document:fns534-ion-acceptance-result-positive";
            public static string AcceptanceResultNegative { get; } = "urn:document:fns534-ion-acceptance-result-negative";
            public static string Receipt { get; } = "urn:document:fns534-ion-receipt";
            public static string Response { get; } = "urn:document:fns534-ion-response";
        }

        /// <summary>
        /// All values begin with stat-report, the prefix IsStatDocument tests; the protocol has
        /// separate positive and negative strings, plus a v2 set with positive, negative, precise
        /// and reject outcomes.
        /// </summary>
        public static class Stat
        {
            public static string Report { get; } = "urn:document:stat-report";
            public static string ReportAttachment { get; } = "urn:document:stat-report-report-attachment";
            public static string Description { get; } = "urn:document:stat-report-description";

            public static string DateConfirmation { get; } = "urn:document:stat-report-date-confirmation";
            public static string Receipt { get; } = "urn:document:stat-report-receipt";
            public static string ProtocolPositive { get; } = "urn:document:stat-report-protocol-positive";
            public static string ProtocolNegative { get; } = "urn:document:stat-report-protocol-negative";
            public static string ProtocolV2Positive { get; } = "urn:document:stat-report-protocol-v2-positive";
            public static string ProtocolV2Negative { get; } = "urn:document:stat-report-protocol-v2-negative";
            public static string ProtocolV2Precise { get; } = "urn:document:stat-report-protocol-v2-precise";
            public static string ProtocolV2Reject { get; } = "urn:document:stat-report-protocol-v2-reject";
        }

        /// <summary>
        /// DocumentTypeDetector.DetectFor returns these five strings for the FSS document classes;
        /// for example, an FssReportConfirmationDocument yields the date-confirmation value. All of
        /// them begin with fss-report, the IsFssDocument prefix.
        /// </summary>
        public static class Fss
        {
            public static string Report { get; } = "urn:document:fss-report";
            public static string DateConfirmation { get; } = "urn:document:fss-report-date-confirmation";
            public static string Error { get; } = "urn:document:fss-report-error";
            public static string ErrorReceipt { get; } = "urn:document:fss-report-error-receipt";
            public static string Receipt { get; } = "urn:document:fss-report-receipt";
        }

        /// <summary>
        /// Values begin with fns534-submission, which IsFns534SubmissionDocument tests, and share
        /// no prefix with the fns534-report or fns534-ion families.
        /// </summary>
        public static class Fns534Submission
        {
            public static string Message { get; } = "urn:document:fns534-submission-message";
            public static string Attachment { get; } = "urn:document:fns534-submission-attachment";
            public static string Warrant { get; } = "urn:document:fns534-submission-warrant";
            public static string DateConfirmation { get; } = "urn:document:fns534-submission-date-confirmation";
            public static string Receipt { get; } = "urn:document:fns534-submission-receipt";
            public static string AcceptanceResultPositive { get; } = "urn:document:fns534-submission-acceptance-result-positive";
            public static string AcceptanceResultNegative { get; } = "urn:document:fns534-submission-acceptance-result-negative";
        }

        /// <summary>
        /// Values begin with sfr-report, which IsSfrReportDocument tests. The protocol check,
        /// refinement notice, refinement notice receipt and decline notice share their suffixes
        /// with the EDOK set but differ in prefix, so an exact lookup never confuses the two
        /// families.
        /// </summary>
        public static class SfrReport
        {
            public static string ReportDocument { get; } = "urn:document:sfr-report-report-document";
            public static string Attachment { get; } = "urn:document:sfr-report-attachment";
            public static string PackageDescription { get; } = "urn:document:sfr-report-package-description";
            public static string Acknowledgement { get; } = "urn:document:sfr-report-acknowledgement";

            public static string ProtocolCheck { get; } = "urn:document:sfr-report-protocol-check";
            public static string ProtocolRefinementNotice { get; } = "urn:document:sfr-report-protocol-refinement-notice";
            public static string DeclineNotice { get; } = "urn:document:sfr-report-decline-notice";
            public static string ImpossibleDeliveryNotice { get; } = "urn:document:sfr-report-impossible-delivery-notice";
            public static string ProtocolRefinementNoticeReceipt { get; } = "urn:document:sfr-report-protocol-refinement-notice-receipt";
        }

        /// <summary>
        /// Every value in PfrReport and its nested BPI and EDOK classes begins with pfr-report, so
        /// IsPfrDocument cannot tell BPI from EDOK documents; only an exact comparison against the
        /// members below can.
        /// </summary>
        public static class PfrReport
        {
            public static string Attachment { get; } = "urn:document:pfr-report-attachment";
            public static string ProtocolAppendix { get; } = "urn:document:pfr-report-protocol-appendix";

            public static class BPI
            {
                /// <summary>
                /// Bunch equals the bare pfr-report prefix, so an exact lookup by Bunch matches
                /// only that string, while the prefix test matches the whole family.
                /// </summary>
                public static string Bunch { get; } = "urn:document:pfr-report";
                public static string ReportDescription { get; } = "urn:document:pfr-report-description";
                public static string ReportAcknowledgement { get; } = "urn:document:pfr-report-acknowledgement";
                public static string Protocol { get; } = "urn:document:pfr-report-protocol";
                public static string DcLastError { get; } = "urn:document:pfr-report-error-description";
            }

            /// <summary>
            /// EDOK values differ from their BPI counterparts by a v2 suffix or a separate name,
            /// such as acknowledgement-v2 against the BPI acknowledgement, so the two sets never
            /// collide on exact comparison.
            /// </summary>
            public static class EDOK
            {
                public static string Report { get; } = "urn:document:pfr-report-report-v2";
                public static string ReportAcknowledgement { get; } = "urn:document:pfr-report-acknowledgement-v2";
                public static string ProtocolCheck { get; } = "urn:document:pfr-report-protocol-check";
                public static string ProtocolRefinementNotice { get; } = "urn:document:pfr-report-protocol-refinement-notice";
                public static string ProtocolRefinementNoticeReceipt { get; } = "urn:document:pfr-report-protocol-refinement-notice-receipt";
                public static string DeclineNotice { get; } = "urn:document:pfr-report-decline-notice";
            }
        }
    }
}
