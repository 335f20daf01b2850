/*
 * A group of bunches that share a key and a group type. It holds its items and the problems found
 * for them; problems can be added in bulk or cleared.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public interface IPfrBunchGroup
    {
        string GroupKey { get; }

        PfrBunchGroupType GroupType { get; }

        IList<Problem> Problems { get; }

        IList<IPfrBunchGroupItem> Items { get; }

        void Add([NotNull] IPfrBunchGroupItem item);

        void AddProblems(IEnumerable<Problem> addedProblems);

        void ClearProblems();
    }
}
