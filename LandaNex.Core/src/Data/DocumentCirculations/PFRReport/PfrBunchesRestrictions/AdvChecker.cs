/*
 * Compares the Szv count stated in the Adv bunch chosen by the base class with the number of Szv
 * bunches actually present, yielding one warning on mismatch. Adv bunches are recognised through
 * PfrBunchTypeSets.AdvFamily.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    internal class AdvChecker : AdvCheckerBase
    {
        protected override Problem CheckBunches(IEnumerable<IPfrBunchDescriptor> bunches, IAdvPfrBunchDescriptor advBunch, int szvCountFromAdv)
        {
            var szvCount = bunches.Count(bunch => PfrBunchType.Szv == bunch.PfrBunchType);
            // E.g. stated 3, found 2: a warning naming both counts; equal counts give null.
            if (szvCountFromAdv != szvCount)
                return Problem.CreateWarning(GetWrongCountMessage(szvCountFromAdv, szvCount));

            return null;
        }

        protected override bool IsSuitableBunchType(PfrBunchType bunchType)
        {
            return PfrBunchTypeSets.AdvFamily.Contains(bunchType);
        }
    }
}
