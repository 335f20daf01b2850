/*
 * Declares how documents in an FNS 534 report circulation map to its statuses and document groups,
 * which the DCStatusCalculator base class uses to derive the circulation status. Most entries fix
 * one status per document type; the 2-NDFL protocol entry computes its status from the
 * circulation's protocols.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class Fns534ReportDCStatusCalculator : DCStatusCalculator<Fns534ReportDCStatus>
    {
        public Fns534ReportDCStatusCalculator()
            : base(new Fns534ReportStatusMap())
        {
        }

        private class Fns534ReportStatusMap : DocumentAndStatusMap<Fns534ReportDCStatus>
        {
            public Fns534ReportStatusMap()
            {
                // An error message sets DeliveryFailed and a date confirmation sets Sent; both share the
                // DateConfirmation group.
                Add<ErrorMessageDocument>(Fns534ReportDCStatus.DeliveryFailed, DocumentGroups.DateConfirmation);
                Add<DateConfirmationDocument>(Fns534ReportDCStatus.Sent, DocumentGroups.DateConfirmation);
                // Delivered comes from a delivery notification for the circulation's Report
                // document, not for any document.
                AddNotificationFor<Data.MNSReport.Report>(Fns534ReportDCStatus.Delivered, DocumentGroups.MainDocumentDeliveryNotification);
                Add<AcceptanceResultPositiveDocument>(Fns534ReportDCStatus.Accepted, DocumentGroups.AcceptanceResults);
                Add<AcceptanceResultNegativeDocument>(Fns534ReportDCStatus.AcceptanceFailed, DocumentGroups.AcceptanceResults);
                Add<ProcessingResultPositiveDocument>(Fns534ReportDCStatus.Processed, DocumentGroups.ProcessingResults);
                Add<ProcessingResultNegativeDocument>(Fns534ReportDCStatus.ProcessingFailed, DocumentGroups.ProcessingResults);
                // A method is passed instead of a fixed status, so the result depends on the
                // circulation's protocols rather than on the document type alone.
                Add<AcceptanceResult2NdflProtocolDocument>(GetProtocol2NdflStatus, DocumentGroups.Ndfl2Specific);
            }

            /// <summary>
            /// Throws InvalidCastException if the document's circulation is not an IFns534ReportDC.
            /// One NonFormal protocol anywhere wins: protocols [positive, NonFormal, positive] give
            /// NonFormalProtocol; only with none is the last protocol's status mapped through
            /// ProtocolHelper.
            /// </summary>
            private static Fns534ReportDCStatus GetProtocol2NdflStatus(IDocument doc)
            {
                var report = (IFns534ReportDC)doc.DC;
                var anyNonFormalProtocol = report.GetProtocols().Exists(protocol => protocol.Status == ProtocolResult.NonFormal);
                return anyNonFormalProtocol
                           ? Fns534ReportDCStatus.NonFormalProtocol
                           : ProtocolHelper.GetStatusForProtocol(report.LastProtocol.Get<IProtocol>().Status);
            }
        }
    }
}
