/*
 * Saves check results for an IFnsDC through an IFnsManager from raw report and warrant protocol
 * bytes, returning a LandaNexCheckResult.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public interface ICheckResultsSaver
    {
        LandaNexCheckResult Save(IFnsDC dc, IFnsManager fnsDCManager, byte[] reportProviderProtocol, byte[] warrantProviderProtocol);
    }
}
