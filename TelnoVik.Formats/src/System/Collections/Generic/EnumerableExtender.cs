using System.Linq;

namespace System.Collections.Generic
{
    /// <summary>
    /// Set comparison for any sequence, ignoring order.
    /// </summary>
    public static class EnumerableExtender
    {
        /// <summary>
        /// Проверяет равенство двух последовательностей.
        /// </summary>
        /// <typeparam name="T"> Тип элементов последовательности </typeparam>
        /// <param name="sequence"> Правая последовательность </param>
        /// <param name="other"> Левая последовательность </param>
        /// <returns> true, если параметры ссылаются на один объект или коллекции содержат одинаковые элементы. </returns>
        public static bool SetEquals<T>(this IEnumerable<T> sequence, IEnumerable<T> other)
        {
            if (ReferenceEquals(sequence, other)) return true; // ок, если одинаковые
            if (sequence == null || other == null) return false; // не ок, если хоть одна null
            // Count() may enumerate each sequence fully, so a one-pass sequence cannot be read
            // again afterwards.
            if (sequence.Count() != other.Count()) return false; // проверка числа элементов

            // An existing HashSet is reused with its own comparer; otherwise the default equality
            // comparer applies. With equal counts, {a,a,b} and {a,b,b} still compare equal because
            // duplicates collapse.
            var hashSet = sequence as HashSet<T> ?? new HashSet<T>(sequence);
            return hashSet.SetEquals(other); // проверка на различия
        }

        /// <summary>
        /// Hash of the distinct elements independent of order, so sequences that SetEquals finds
        /// equal hash alike.
        /// </summary>
        public static int GetSetHashCode<T>(this IEnumerable<T> sequence)
        {
            return sequence.Distinct().Aggregate(0, (hash, item) => hash ^ (item != null ? item.GetHashCode() : 0));
        }
    }
}
