using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// Keeps retrieved values per key. Before each lookup needToClear is asked, and when it says true the whole
    /// cache is dropped, so a CallTimeDetector's Tick makes the values live for one period and () =&gt; false
    /// keeps them for the life of the object. A null value is cached like any other.
    /// </summary>
    [InstanceIsThreadSafe]
    public class CachedDataRetriever<T1, T2> : ICachedDataRetriever<T1, T2>
    {
        public CachedDataRetriever([NotNull] Func<bool> needToClear)
        {
            this.needToClear = needToClear ?? throw new ArgumentNullException("needToClear");
        }

        public bool IsCached(T1 key)
        {
            lock(values)
                return values.ContainsKey(key);
        }

        public T2 Get(T1 key, Func<T2> valueRetriever)
        {
            lock(values)
            {
                if(needToClear())
                    values.Clear();
                if(values.TryGetValue(key, out var value))
                    return value;
                value = valueRetriever();
                values[key] = value;
                return value;
            }
        }

        public void Clear(T1 key)
        {
            lock(values)
                values.Remove(key);
        }

        public void Clear()
        {
            lock(values)
                values.Clear();
        }

        [NotNull]
        private readonly Func<bool> needToClear;

        [NotNull]
        private readonly Dictionary<T1, T2> values = new Dictionary<T1, T2>();
    }
}
