/*
 * Builds a PFR letter package and its acknowledgement package from a PFR letter document
 * circulation.
 */
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public interface IPfrLetterPackageGenerator
    {
        Package CreateLetterPackage(IPfrLetterDC dc);
        Package CreateLetterAcknowledgementPackage(IPfrLetterDC dc);
    }
}
