/*
 * IDocument subtype that adds no members and differs only by type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public interface IStatReportErrorProtocolDocument : IDocument
    {
    }
}
