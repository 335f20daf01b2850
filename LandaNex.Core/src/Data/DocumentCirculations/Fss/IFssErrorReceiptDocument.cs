/*
 * IDocument subtype with no members of its own; it differs only by type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public interface IFssErrorReceiptDocument : IDocument
    {
    }
}
