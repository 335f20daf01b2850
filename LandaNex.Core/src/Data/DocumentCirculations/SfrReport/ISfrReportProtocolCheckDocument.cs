/*
 * IDocument subtype that adds no members and differs only by type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public interface ISfrReportProtocolCheckDocument : IDocument
    {
    }
}
