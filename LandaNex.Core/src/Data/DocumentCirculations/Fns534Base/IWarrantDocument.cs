/*
 * Document that also exposes a Knd string; no other members are added.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public interface IWarrantDocument : IDocument
    {
        string Knd { get; }
    }
}
