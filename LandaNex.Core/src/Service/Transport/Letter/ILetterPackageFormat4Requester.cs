/*
 * Format4 package requester set apart for letter packages; no added members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public interface ILetterPackageFormat4Requester : IPackageFormat4Requester
    {
    }
}
