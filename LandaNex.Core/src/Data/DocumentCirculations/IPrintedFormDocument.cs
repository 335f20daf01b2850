/*
 * A printed form of a document, carrying its PrintFormStatus.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IPrintedFormDocument : IDocument
    {
        PrintFormStatus Status { get; }
    }
}
