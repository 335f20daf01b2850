/*
 * General sequence helpers: a dictionary builder tolerant of repeated keys, emptiness,
 * distinctness and minimum-count checks, default-value filtering, tail slicing, and selection of
 * the element with the largest or smallest key. MaxElement and MinElement share one single-pass
 * scan parameterised by a comparison. Argument checks run at call time even where the result is a
 * lazy query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class IEnumerableExtensions
    {
        // Вычисляет словарь по коллекции safely
        public static Dictionary<TKey, TValue> ToDictionarySafely<TValue, TKey>(
            [NotNull] this IEnumerable<TValue> enumerable,
            Func<TValue, TKey> keySelector)
        {
            var dict = new Dictionary<TKey, TValue>();
            foreach (var item in enumerable)
            {
                var key = keySelector(item);
                // A repeated key overwrites the earlier entry, so the last item wins instead of
                // throwing as ToDictionary does; a null key still throws from the dictionary.
                dict[key] = item;
            }
            return dict;
        }

        // Возвращает true, если коллекция не содержит ни одного значения.
        [Obsolete("Используй явные проверки")]
        public static bool IsNullOrEmpty<T>([CanBeNull] this IEnumerable<T> enumerable)
        {
            return enumerable == null || enumerable.IsEmpty();
        }

        // Возвращает true, если коллекция не содержит ни одного значения.
        [Obsolete("Используй linq Any()")]
        public static bool IsEmpty<T>([NotNull] this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            // Any stops after the first element, so a lazy sequence produces at most one item
            // here.
            return !enumerable.Any();
        }

        public static void ForEach<T>([NotNull] this IEnumerable<T> enumerable, [NotNull] Action<T> action)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            if (action == null)
                throw new ArgumentNullException("action");
            foreach (var item in enumerable)
                action(item);
        }

        /// <summary>
        /// Returns false at the first repeated value and true for an empty sequence; values are
        /// matched with object Equals and GetHashCode, so 1, 2, 1 stops on the third item.
        /// </summary>
        public static bool AllHasDiffrentValue<T>([NotNull] this IEnumerable<T> enumerable, Func<T, object> getValue)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");

            var hashset = new HashSet<object>();
            foreach (var item in enumerable)
            {
                object value = getValue(item);
                if (hashset.Contains(value))
                    return false;
                hashset.Add(value);
            }
            return true;
        }

        public static IEnumerable<T> NotNulls<T>([NotNull] this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            // Compares against default(T), so for value types zeros are dropped too: 0, 1, 0, 2
            // yields 1, 2.
            return enumerable.Where(item => !Equals(item, default(T)));
        }

        public static IEnumerable<T> TakeLast<T>(this ICollection<T> collection, int count)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            // Example: with Count 5 and count 2, it skips 3 and yields the last two; with count 7,
            // it skips 0 and yields all five. Count is read at call time, not on enumeration.
            return collection.Skip(Math.Max(0, collection.Count - count)).Take(count);
        }

        public static TSource MaxElement<TSource, TValue>([NotNull] this IEnumerable<TSource> source, [NotNull] Func<TSource, TValue> getEquitable)
        {
            // The strict comparison keeps the first of equal keys; an empty source throws
            // InvalidOperationException.
            return GetSuitableElement(source, getEquitable, (comparer, currentValue, resultValue) => comparer.Compare(currentValue, resultValue) > 0);
        }

        public static TSource MinElement<TSource, TValue>([NotNull] this IEnumerable<TSource> source, [NotNull] Func<TSource, TValue> getEquitable)
        {
            return GetSuitableElement(source, getEquitable, (comparer, currentValue, resultValue) => comparer.Compare(currentValue, resultValue) < 0);
        }

        public static bool AtLeast<TSource>([NotNull] this IEnumerable<TSource> source, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // A non-positive count is met even by an empty source.
            if (count <= 0)
                return true;
            var collection = source as ICollection<TSource>;
            if (collection != null)
                return collection.Count >= count;
            // Non-collections are counted only until count is reached, e.g. count 3 on an endless
            // sequence returns after three MoveNext calls.
            int completeCount = 0;
            using (IEnumerator<TSource> e = source.GetEnumerator())
                while (e.MoveNext())
                {
                    completeCount++;
                    if (completeCount == count)
                        return true;
                }
            return false;
        }

        private static TSource GetSuitableElement<TSource, TValue>(IEnumerable<TSource> source, Func<TSource, TValue> getEquitable, Func<Comparer<TValue>, TValue, TValue, bool> isSuitableElement)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (getEquitable == null)
                throw new ArgumentNullException("getEquitable");

            using (var sourceEnumerator = source.GetEnumerator())
            {
                if (!sourceEnumerator.MoveNext())
                    throw new InvalidOperationException("No elements in source");
                // The first element seeds the result, so a single-element source returns it
                // without calling the predicate.
                var resultElement = sourceEnumerator.Current;
                TValue result = getEquitable(resultElement);
                var comparer = Comparer<TValue>.Default;
                while (sourceEnumerator.MoveNext())
                {
                    var currentElement = sourceEnumerator.Current;
                    TValue currentValue = getEquitable(currentElement);
                    if (isSuitableElement(comparer, currentValue, result))
                    {
                        result = currentValue;
                        resultElement = currentElement;
                    }
                }
                return resultElement;
            }
        }
    }
}
