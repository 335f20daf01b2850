/*
 * Base for two-way conversion over a fixed dictionary: GetT2 and FindT2 look up by key, and GetT1
 * and FindT1 look up the key for a value. The Get methods throw ArgumentOutOfRangeException for
 * unknown input. FindT1 returns whatever FindFirstKey gives, and FindT2 returns default(T2) for a
 * missing key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public abstract class ValuesConverter<T1, T2>
    {
        protected ValuesConverter(IDictionary<T1, T2> dictionary)
        {
            this.dictionary = dictionary;
        }

        [SuppressMessage("ReSharper", "CompareNonConstrainedGenericWithNull")]
        protected T1 GetT1(T2 t2)
        {
            var t1 = FindT1(t2);
            // Not found when no entry holds the value; a key equal to the default value is found.
            if (!dictionary.Values.Contains(t2))
                throw new ArgumentOutOfRangeException("t2", t2.ToString(), "Неизвестный параметр");
            return t1;
        }

        protected T1 FindT1(T2 t2)
        {
            return dictionary.FindFirstKey(t2);
        }

        [SuppressMessage("ReSharper", "CompareNonConstrainedGenericWithNull")]
        protected T2 GetT2(T1 t1)
        {
            T2 t2;
            if (!dictionary.TryGetValue(t1, out t2))
                throw new ArgumentOutOfRangeException("t1", t1.ToString(), "Неизвестный параметр");
            return t2;
        }

        protected T2 FindT2(T1 t1)
        {
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
            // key.
            return !dictionary.ContainsKey(t1) ? default(T2) : dictionary[t1];
        }

        private readonly IDictionary<T1, T2> dictionary;
    }
}
