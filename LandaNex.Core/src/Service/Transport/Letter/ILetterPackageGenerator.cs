/*
 * Builds an outgoing Format4 package from a letter document circulation.
 */
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    public interface ILetterPackageGenerator
    {
        Package CreateLetterPackage(ILetterDC dc);
    }
}
