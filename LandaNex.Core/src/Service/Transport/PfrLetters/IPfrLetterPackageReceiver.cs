/*
 * Package receiver kept as a distinct type for PFR letters; no members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public interface IPfrLetterPackageReceiver : IPackageReceiver
    {
    }
}
