/*
 * A string dictionary whose missing keys can be filled on demand by queued loader functions:
 * AddRangeLazy queues a loader, and the single-key indexer runs loaders in order until the key
 * appears. Versioned lookups build keys like "name.v2" and fall back through lower versions to the
 * bare key. Add keeps the first value for a key, so entries already present win over loader
 * output.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Kontur.FormsClassification
{
    /// <summary>
    /// Словарь имен атрибутов.
    /// <strong>Также используется для свойств формата</strong>, несмотря на название.
    /// </summary>
    public class Attributes: Dictionary<string, string>
    {
        /// <summary>
        /// Pending loaders, consumed first-in first-out; each is dequeued before it runs, so it
        /// runs at most once, even if it throws.
        /// </summary>
        private readonly Queue<Func<Dictionary<string, string>>> getPropertiesFuncs = new Queue<Func<Dictionary<string, string>>>();
        private readonly object lockObject = new object();

        public new string this[string key]
        {
            get
            {
                // Loaders run under the lock so two readers cannot dequeue the same one or run Add
                // concurrently; all reads in this getter are inside the lock as well.
                lock (lockObject)
                {
                    if (ContainsKey(key))
                        return base[key];
                    // Stops as soon as a loader supplies the key; later loaders stay queued for
                    // misses on other keys. A null loader result is skipped.
                    while (!ContainsKey(key) && getPropertiesFuncs.Any())
                    {
                        var f = getPropertiesFuncs.Dequeue();
                        var temp = f();
                        if (temp == null)
                            continue;
                        foreach (var pair in temp)
                            Add(pair.Key, pair.Value);
                    }
                    // Null both for a key still absent after every loader ran and for a key stored
                    // with a null value.
                    return ContainsKey(key) ? base[key] : null;
                }
            }
            set => base[key] = value;
        }

        public string this[string key, int version]
        {
            get
            {
                string result = null;
                // Newest version first: for version 2 the keys tried are "k.v2", "k.v1", then "k".
                // A key that exists with a null value still ends the search.
                foreach (var exactKey in GetExactKeys(key, version))
                {
                    result = this[exactKey];
                    if (result == null && !ContainsKey(exactKey))
                        continue;
                    break;
                }
                return result;
            }
            set
            {
                var exactKey = version == 0 ? key : Combine(key, version);
                base[exactKey] = value;
            }
        }

        /// <summary>
        /// Используется при чтении коллекции атрибутов из документа.
        /// </summary>
        public new void Add(string key, string value)
        {
            if (!ContainsKey(key))
                base.Add(key, value);
        }

        /// <summary>
        /// Unlike Add, a duplicate key throws, and the new message carries both the key and the
        /// rejected value.
        /// </summary>
        public void AddStrongly(string key, string value)
        {
            try
            {
                base.Add(key, value);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException($"Элемент с ключом '{key}' уже был добавлен. Значение: '{value}'.");
            }
        }

        /// <summary>
        /// Reads only what is stored; unlike the indexer it never runs queued loaders.
        /// </summary>
        public string FindValue(string key) => ContainsKey(key) ? base[key] : null;

        public void AddRangeLazy(Func<Dictionary<string, string>> getPropertiesFunc)
        {
            getPropertiesFuncs.Enqueue(getPropertiesFunc);
        }

        public string FindExactVersionValue(string key, int version)
        {
            // Exact key only, with no fallback to lower versions, though it may run loaders.
            return this[version == 0 ? key : Combine(key, version)];
        }

        private static IEnumerable<string> GetExactKeys(string key, int version)
        {
            // Version 0 yields only the bare key; a negative version makes Enumerable.Range throw
            // ArgumentOutOfRangeException.
            foreach (var v in Enumerable.Range(1, version).Reverse())
                yield return Combine(key, v);
            yield return key;
        }

        private static string Combine(string key, int version) => $"{key}.v{version}";
    }
}
