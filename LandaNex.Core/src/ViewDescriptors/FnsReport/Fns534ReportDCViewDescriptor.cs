/*
 * Builds the list-view state of one Fns534 report circulation, either from a row of the
 * Fns534ReportTable query or from a loaded IFns534ReportDC. Both constructors derive the same
 * status, UI status and error flag. After that, the action and archiving flags are computed from
 * Fns534Status alone, mostly through Fns534ReportDCAvailability.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    internal class Fns534ReportDCViewDescriptor : FnsReportDCViewDescriptor, IFns534ReportDCViewDescriptor
    {
        /// <summary>
        /// Row path: the status column arrives as a ushort and is cast to the enum. Any error
        /// document counted by the query (errorDocumentCount, which is 0 when there are none) sets
        /// HasErrors, and an error already set by the base constructor is kept.
        /// </summary>
        public Fns534ReportDCViewDescriptor(IRowValuesRetriever retriever, Fns534ReportTable table)
            : base(retriever, table)
        {
            Fns534Status = (Fns534ReportDCStatus)retriever.Get<ushort>(table.Status);
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Fns534Status);
            HasErrors = HasErrors || retriever.Get<int>(table.ErrorDocumentCount) > 0;
        }

        /// <summary>
        /// Object path: HasErrors mirrors the row path's count by checking the circulation for an
        /// ErrorNotificationDocument or an ErrorMessageDocument, the same two document types the
        /// query counts.
        /// </summary>
        public Fns534ReportDCViewDescriptor(IFns534ReportDC dc)
            : base(dc)
        {
            Fns534Status = dc.Fns534Status;
            DCUIStatus = CommonDCStatusConvertersFacade.GetDCStatus(Fns534Status);
            HasErrors = HasErrors || dc.FindDocuments<ErrorNotificationDocument>().Any() || dc.FindDocuments<ErrorMessageDocument>().Any();
        }

        public override bool CanRemove => Fns534ReportDCAvailability.CanRemove(Fns534Status);

        /// <summary>
        /// True only for the five listed end states; any other status is not auto-archived.
        /// </summary>
        public override bool IsAutoArchivable => Fns534Status == Fns534ReportDCStatus.DeliveryFailed
                                              || Fns534Status == Fns534ReportDCStatus.AcceptanceFailed
                                              || Fns534Status == Fns534ReportDCStatus.Processed
                                              || Fns534Status == Fns534ReportDCStatus.ProcessingFailed
                                              || Fns534Status == Fns534ReportDCStatus.NonFormalProtocol;
        /// <summary>
        /// Archivable in every status except the five listed pre-send states, so a status missing
        /// from both lists is archivable but not auto-archivable.
        /// </summary>
        public override bool IsArchivable => !(Fns534Status == Fns534ReportDCStatus.New
                                              || Fns534Status == Fns534ReportDCStatus.CheckProcessing
                                              || Fns534Status == Fns534ReportDCStatus.CheckedOK
                                              || Fns534Status == Fns534ReportDCStatus.CheckedErrors
                                              || Fns534Status == Fns534ReportDCStatus.CheckedWarnings);

        public override bool CanCheck => Fns534ReportDCAvailability.CanCheck(Fns534Status);
        public override bool CanSend => Fns534ReportDCAvailability.CanSend(Fns534Status);
        public override bool CanPrint => Fns534ReportDCAvailability.CanPrint(Fns534Status);

        public Fns534ReportDCStatus Fns534Status { get; private set; }
    }
}
