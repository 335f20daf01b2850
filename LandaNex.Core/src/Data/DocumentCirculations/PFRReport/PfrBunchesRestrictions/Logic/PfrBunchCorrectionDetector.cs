/*
 * Decides from the CorrectionType text whether a bunch is a correction: text containing "Не
 * указан" in any case is not, other non-numeric text is, and a number must be positive.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    public class PfrBunchCorrectionDetector : IPfrBunchCorrectionDetector
    {
        public bool IsCorrection(IPfrBunchDescriptor pfrBunchDescriptor)
        {
            var correctionType = pfrBunchDescriptor.CorrectionType;
            if (correctionType.ContainsIgnoreCase("Не указан"))
                return false;

            int n;
            // For example, "0" yields false and "3" yields true.
            if (!int.TryParse(correctionType, out n))
                return true;
            return n > 0;
        }
    }
}
