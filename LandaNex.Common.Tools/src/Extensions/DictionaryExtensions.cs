namespace LandaNex.Common.Tools.Extensions
{
    using System.Collections.Generic;

    using JetBrains.Annotations;

    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value stored under the key, or the default of TValue when the key is absent.
        /// </summary>
        public static TValue GetOrDefault<TKey, TValue>([NotNull] this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }
}
