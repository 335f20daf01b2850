/*
 * Exposes a single Knd string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IKndProvider
    {
        string Knd { get; }
    }
}
