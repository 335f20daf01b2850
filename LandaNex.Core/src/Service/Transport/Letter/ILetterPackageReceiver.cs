/*
 * Package receiver given a distinct type for letter packages, with no members of its own.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public interface ILetterPackageReceiver : IPackageReceiver
    {
    }
}
