/*
 * A dictionary that also keeps its values in order. Items can be read by position, sorted with the
 * settable ItemsComparer, and located as sequences of indexes by key or by value. Single items can
 * be added or updated and removed either by key or by value.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IListWithKey<TKey, TValue> : IDictionary<TKey, TValue>
    {
        void Sort();

        TValue this[int index] { get; }

        TKey GetKey(int index);

        TValue GetValue(int index);

        [CanBeNull]
        TValue FindItem(TKey key);

        void AddRange(IEnumerable<TValue> items);

        int AddOrUpdateItem(TValue valueNew);

        void RemoveItem(TValue value);

        void RemoveItem(TKey key);

        IComparer<TValue> ItemsComparer { get; set; }

        IEnumerable<int> GetIndexes(IEnumerable<TValue> valuesToSelect);

        IEnumerable<int> GetIndexes(IEnumerable<TKey> keysToSelect);
    }
}
