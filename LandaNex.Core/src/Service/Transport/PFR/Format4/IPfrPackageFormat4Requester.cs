/*
 * Format4 package requester set apart for PFR packages; adds no members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public interface IPfrPackageFormat4Requester : IPackageFormat4Requester
    {
    }
}
