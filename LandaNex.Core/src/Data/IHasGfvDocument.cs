/*
 * A document that carries its gfv number as an int.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IHasGfvDocument : IDocument
    {
        int Gfv { get; }
    }
}
