/*
 * Sends a PFR letter, or the acknowledgement for a PFR letter, on behalf of an account.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    public interface IPfrLetterLogic
    {
        void SendLetter(IPfrLetterDC dc, IAccount account);
        void SendLetterAcknowledgement(IPfrLetterDC dc, IAccount account);
    }
}
