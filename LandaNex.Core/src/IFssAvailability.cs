/*
 * Exposes a single read-only Disabled flag for callers to query.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IFssAvailability
    {
        bool Disabled { get; }
    }
}
