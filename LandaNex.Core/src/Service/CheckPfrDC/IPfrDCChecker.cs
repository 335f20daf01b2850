/*
 * Checks a PFR report circulation with a crypt service, a circulation manager and an account, and
 * returns the check protocol collection.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public interface IPfrDCChecker
    {
        CheckProtocolCollection CheckDC(ICryptServiceOld cryptService, IDCManager dcManager, IAccount account, IPFRReportDC dc);
    }
}
