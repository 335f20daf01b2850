/*
 * Gives the gfv number of a document as a plain int.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IGfvGetter
    {
        int GetFor(IDocument document);
    }
}
