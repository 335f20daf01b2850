/*
 * Returns the items of the most frequent key, or null when the source is empty or the two largest
 * groups tie.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class MaxGroupFinder
    {
        [CanBeNull]
        public static IList<T> FindMaxGroup<T, Tkey>([NotNull] IEnumerable<T> source, [NotNull] Func<T, Tkey> getKey)
        {
            if (source.IsEmpty())
                return null;
            IGrouping<Tkey, T> maxGroup = null;
            var groupList = source.GroupBy(getKey).OrderByDescending(g => g.Count()).ToList();
            // Groups are sorted by size, largest first: keys A, A, B give [A, A], while A, B give
            // counts 1 and 1 and therefore null.
            if (groupList.Count() == 1)
                maxGroup = groupList.First();
            else
            if (groupList[0].Count() > groupList[1].Count())
                maxGroup = groupList[0];
            return maxGroup == null ? null : maxGroup.ToList();
        }
    }
}
