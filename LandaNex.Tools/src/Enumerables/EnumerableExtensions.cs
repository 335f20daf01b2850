/*
 * Compares two sequences as sets of distinct items, after a quick reference, null and count check.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Enumerables
{
    #region using

    using System.Collections.Generic;
    using System.Linq;

    #endregion

    public static class EnumerableExtensions
    {
        public static bool SetEquals<T>(this IEnumerable<T> sequence, IEnumerable<T> other)
        {
            if(ReferenceEquals(sequence, other))
                return true;
            // Counts include duplicates, so {1,1} against {1} returns false, while {1,1,2} against
            // {1,2,2} returns true.
            if(sequence == null || other == null || sequence.Count() != other.Count())
                return false;
            HashSet<T> set = sequence as HashSet<T> ?? new HashSet<T>(sequence);
            return set.SetEquals(other);
        }
    }
}
