/*
 * Format4 package sender named separately for PFR letters, adding no members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public interface IPfrLetterSender : IPackageFormat4Sender
    {
    }
}
