/*
 * Combines several dictionaries into one non-null result, taking them either as params or as any
 * sequence.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IDictionaryTools
    {
        [NotNull]
        IDictionary<TKey, TValue> Merge<TKey, TValue>([NotNull] params IDictionary<TKey, TValue>[] dictionaries);

        [NotNull]
        IDictionary<TKey, TValue> Merge<TKey, TValue>([NotNull] IEnumerable<IDictionary<TKey, TValue>> dictionaries);
    }
}
