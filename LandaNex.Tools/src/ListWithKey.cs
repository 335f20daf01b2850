/*
 * Keeps values in a dictionary keyed by getKey, alongside a sorted snapshot of the values that
 * serves all index-based access. The snapshot is rebuilt after every add, update or removal made
 * through this class's own methods, and by Sort. Changes made through inherited Dictionary
 * members, or a new ItemsComparer, reach the indexes only at the next rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class ListWithKey<TKey, TValue> : Dictionary<TKey, TValue>, IListWithKey<TKey, TValue>
        where TValue : IComparable
    {
        public ListWithKey(Func<TValue, TKey> getKey)
        {
            this.getKey = getKey;
        }

        /// <summary>
        /// Index-based members read sortedList, which stays null until the first rebuild, so they
        /// need a prior add, removal or Sort.
        /// </summary>
        public TKey GetKey(int index) { return getKey(sortedList[index]); }

        public TValue GetValue(int index)
            {
                return sortedList[index];
            }

        public TValue FindItem(TKey key)
        {
            TValue value;
            if(!TryGetValue(key, out value))
                return default(TValue);
            return value;
        }

        public void AddRange(IEnumerable<TValue> items) { items.ForEach(AddInternal); UpdateSortedList(); }

        public int AddOrUpdateItem(TValue valueNew)
        {
            AddInternal(valueNew);
            UpdateSortedList();
            // IndexOf uses the value's Equals, so it returns the first position holding an equal
            // value.
            return sortedList.IndexOf(valueNew);
        }

        public void RemoveItem(TValue value)
        {
            RemoveItem(getKey(value));
        }

        public void RemoveItem(TKey key)
        {
            Remove(key);
            UpdateSortedList();
        }

        public IComparer<TValue> ItemsComparer { get; set;}

        public void Sort() { UpdateSortedList(); }

        public IEnumerable<int> GetIndexes(IEnumerable<TValue> valuesToSelect)
        {
            return Filter(CreateIndexesArray(), valuesToSelect, GetValue);
        }

        public IEnumerable<int> GetIndexes(IEnumerable<TKey> keysToSelect)
        {
            return Filter(CreateIndexesArray(), keysToSelect, GetKey);
        }

        public TValue this[int index] { get { return GetValue(index); } }

        /// <summary>
        /// Returns, in ascending order, the positions whose value or key is in the given set.
        /// Duplicates in the input are ignored, and items that are not present simply yield no
        /// position.
        /// </summary>
        private static List<T1> Filter<T1, T2>(IEnumerable<T1> sourceList, IEnumerable<T2> items, Func<T1, T2> convert)
        {
            var result = new List<T1>();
            var hashSet = new HashSet<T2>(items);
            foreach (var item in sourceList)
            {
                var key = convert(item);
                if(hashSet.Contains(key))
                    result.Add(item);
            }
            return result;
        }

        private int[] CreateIndexesArray()
        {
            var indexes = new int[Count];
            for(var i = 0; i < Count; i++)
                indexes[i] = i;
            return indexes;
        }

        private void AddInternal(TValue valueNew)
        {
            var key = getKey(valueNew);
            // An existing key has its value replaced, so one key never holds two values.
            if(!ContainsKey(key))
                Add(key, valueNew);
            else
                this[key] = valueNew;
        }

        private void UpdateSortedList()
        {
            sortedList = new List<TValue>(Values);
            if(ItemsComparer != null)
                sortedList.Sort(ItemsComparer);
            else
                sortedList.Sort();
        }

        private readonly Func<TValue, TKey> getKey;
        private List<TValue> sortedList;
    }
}
