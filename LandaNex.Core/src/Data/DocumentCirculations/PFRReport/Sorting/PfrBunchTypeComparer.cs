/*
 * Orders PFR bunch types and bunch documents. PfrBunchTypeComparer ranks types by their position
 * in one fixed list of families. FormNamePfrBunchTypeComparer uses another list and puts unlisted
 * types last. PfrBunchesSorter combines the first comparer with the form name and the bunch
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Sorting
{
    public class PfrBunchTypeComparer : IComparer<PfrBunchType>
    {
        public int Compare(PfrBunchType x, PfrBunchType y)
        {
            // A type not in the list has index -1, so it sorts ahead of every listed type, and two
            // unlisted types compare equal.
            return advSzvBunches.IndexOf(x) - advSzvBunches.IndexOf(y);
        }

        private static readonly List<PfrBunchType> advSzvBunches =
            PfrBunchTypeSets.AdvFamily
                            .Concat(PfrBunchTypeSets.Adv6Family)
                            .Concat(PfrBunchTypeSets.RsvFamily)
                            .Concat(new[] { PfrBunchType.Rsv1_6, PfrBunchType.Szv1, PfrBunchType.Szv })
                            .Concat(PfrBunchTypeSets.Szv6Family)
                            .Concat(new[] { PfrBunchType.SzvK })
                            .ToList();
    }

    public class FormNamePfrBunchTypeComparer : IComparer<PfrBunchType>
    {
        public int Compare(PfrBunchType x, PfrBunchType y)
        {
            var xIndex = bunches.IndexOf(x);
            var yIndex = bunches.IndexOf(y);
            // Listed types come first in list order; any listed type sorts before an unlisted one,
            // and unlisted types are equal to each other.
            if (xIndex >= 0 && yIndex >= 0)
                return xIndex - yIndex;
            if (xIndex >= 0)
                return -1;
            return yIndex >= 0 ? 1 : 0;
        }

        private static readonly List<PfrBunchType> bunches =
            PfrBunchTypeSets.RsvFamily
                            .Concat(new[] { PfrBunchType.Adv6_2 })
                            .Concat(PfrBunchTypeSets.SzvFamily)
                            .ToList();
    }

    public class PfrBunchesSorter : IComparer<IPFRBunchDocument>
    {
        public int Compare(IPFRBunchDocument bunch1, IPFRBunchDocument bunch2)
        {
            var bunchesDifference = bunchTypeComparer.Compare(bunch1.PfrBunchType, bunch2.PfrBunchType);
            // Among SZV bunches of equal rank, the ordinal form name decides next. For other
            // types, and for equal names, the bunch number settles the order, with the smaller
            // number first.
            if (bunchesDifference == 0 && IsSzvBunch(bunch1))
                bunchesDifference = string.Compare(bunch1.FormName, bunch2.FormName, StringComparison.Ordinal);
            if (bunchesDifference == 0)
                return bunch1.BunchNumber - bunch2.BunchNumber;
            return bunchesDifference;
        }

        private static bool IsSzvBunch(IPFRBunchDocument bunch)
        {
            var bunchType = bunch.PfrBunchType;
            return bunchType == PfrBunchType.Szv
                   || PfrBunchTypeSets.Szv6Family.Contains(bunchType);
        }

        private readonly PfrBunchTypeComparer bunchTypeComparer = new PfrBunchTypeComparer();
    }
}
