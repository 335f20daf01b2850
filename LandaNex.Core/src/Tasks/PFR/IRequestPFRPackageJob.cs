/*
 * Single-method contract in which UpdateText receives an IDCManager.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IRequestPFRPackageJob
    {
        void UpdateText(IDCManager dcManager);
    }
}
