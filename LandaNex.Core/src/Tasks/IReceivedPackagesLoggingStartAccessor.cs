/*
 * Returns an account's start time for logging received packages.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IReceivedPackagesLoggingStartAccessor
    {
        System.DateTime Get(IAccount account);
    }
}
