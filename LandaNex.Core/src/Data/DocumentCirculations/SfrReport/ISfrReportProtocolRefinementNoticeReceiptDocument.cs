/*
 * Member-less IDocument subtype, distinguished from other documents only by its type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public interface ISfrReportProtocolRefinementNoticeReceiptDocument : IDocument
    {
    }
}
