/*
 * Persisted circulation job named for sending; it declares no members of its own.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ISendDCJob : IPersistedDCJob
    {
    }
}
