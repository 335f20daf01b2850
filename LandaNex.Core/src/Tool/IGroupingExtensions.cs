/*
 * Returns the group with the largest value computed by the given selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class IGroupingExtensions
    {
        public static IEnumerable<TValue> FindMaxGroup<TKey, TValue>(this IEnumerable<IGrouping<TKey, TValue>> groups, Func<IEnumerable<TValue>, IComparable> getValueForGroup)
        {
            // First throws InvalidOperationException on an empty sequence. The groups are
            // enumerated twice and the first group is scored twice, and the strict comparison
            // keeps the earliest group on ties.
            var maxGroup = groups.First();
            var maxValue = getValueForGroup(maxGroup);
            foreach (var group in groups)
            {
                var value = getValueForGroup(group);
                if (value.CompareTo(maxValue) > 0)
                {
                    maxGroup = group;
                    maxValue = value;
                }
            }
            return maxGroup;
        }
    }
}
