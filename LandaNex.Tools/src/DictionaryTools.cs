/*
 * Combines dictionaries into a new Dictionary and leaves the inputs untouched; the params overload
 * forwards to the enumerable one, which does all the work.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// Merges the dictionaries in their order; a key met again takes the later value.
    /// </summary>
    public class DictionaryTools : IDictionaryTools
    {
        public IDictionary<TKey, TValue> Merge<TKey, TValue>(params IDictionary<TKey, TValue>[] dictionaries)
        {
            return Merge((IEnumerable<IDictionary<TKey, TValue>>)dictionaries);
        }

        public IDictionary<TKey, TValue> Merge<TKey, TValue>(IEnumerable<IDictionary<TKey, TValue>> dictionaries)
        {
            if(dictionaries == null)
                throw new ArgumentNullException(nameof(dictionaries));
            // The new Dictionary uses the default key comparer, so a comparer set on an input is
            // not carried over.
            var result = new Dictionary<TKey, TValue>();
            foreach(var dictionary in dictionaries)
            {
                // A null element throws NullReferenceException; for example {a:1,b:2} then {b:3}
                // gives {a:1,b:3}.
                foreach(var pair in dictionary)
                    result[pair.Key] = pair.Value;
            }
            return result;
        }
    }
}
