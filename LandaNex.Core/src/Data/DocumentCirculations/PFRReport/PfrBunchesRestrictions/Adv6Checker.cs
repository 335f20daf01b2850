/*
 * Checks a bunch of the Adv6Family types against the Szv6Family bunches passed with it. The SZV
 * count stated in the ADV bunch must equal the number of names it lists, and those names must
 * match the file names of the SZV bunches, ignoring case. Only the first mismatch is returned, as
 * a warning on the ADV bunch; null means none was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class Adv6Checker : AdvCheckerBase
    {
        private const string InvalidSzvBunchCountInAdvMessage = "Число пачек СЗВ, указанное в пачке АДВ, не совпадает с количеством пачек, перечисленных в описи";
        private const string MissingSzvBunchesMessage = "Добавлены не все пачки СЗВ, перечисленные в описи";
        private const string RedundantSzvBunchesMessage = "Добавлены пачки СЗВ, не перечисленные в описи";

        protected override Problem CheckBunches(IEnumerable<IPfrBunchDescriptor> bunches, IAdvPfrBunchDescriptor advBunch, int szvCountFromAdv)
        {
            var namesFromAdv = advBunch.SzvNames.Select(name => name.ToLowerInvariant()).ToList();
            if (szvCountFromAdv != namesFromAdv.Count)
                return Problem.CreateWarning(InvalidSzvBunchCountInAdvMessage, advBunch);

            var szvFileNames = GetSzvFileNames(bunches);
            // Except compares as sets, so repeated names are ignored. E.g. if the ADV bunch lists
            // a.xml and b.xml and only a.xml is present, this gives the missing-bunches warning;
            // an extra c.xml gives the redundant one.
            if (namesFromAdv.Except(szvFileNames).Any())
                return Problem.CreateWarning(MissingSzvBunchesMessage, advBunch);
            if (szvFileNames.Except(namesFromAdv).Any())
                return Problem.CreateWarning(RedundantSzvBunchesMessage, advBunch);

            return null;
        }

        protected override bool IsSuitableBunchType(PfrBunchType bunchType)
        {
            return PfrBunchTypeSets.Adv6Family.Contains(bunchType);
        }

        private static IList<string> GetSzvFileNames(IEnumerable<IPfrBunchDescriptor> bunches)
        {
            return bunches.Where(bunch => PfrBunchTypeSets.Szv6Family.Contains(bunch.PfrBunchType)).Select(bunch => bunch.FormatFileName.ToLowerInvariant()).ToList();
        }
    }
}
