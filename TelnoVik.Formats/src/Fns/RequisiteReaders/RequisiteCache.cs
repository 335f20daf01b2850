/*
 * Synchronised multimap from requisite name to every value added under it, in insertion order,
 * with all dictionary access inside one lock. A null name is never stored: Add ignores it,
 * Contains answers false and GetValues returns an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    internal class RequisiteCache : IRequisiteCache
    {
        private readonly Dictionary<string, List<string>> internalCache;
        private readonly object cacheLock = new object();

        public RequisiteCache()
        {
            internalCache = new Dictionary<string, List<string>>();
        }

        public void Add(string requisiteName, string value)
        {
            if(requisiteName == null)
                return;
            lock(cacheLock)
            {
                if(!internalCache.ContainsKey(requisiteName))
                    internalCache.Add(requisiteName, new List<string>());
                internalCache[requisiteName].Add(value);
            }
        }

        public bool Contains(string requisiteName)
        {
            if(requisiteName == null)
                return false;
            lock(cacheLock)
                return internalCache.ContainsKey(requisiteName);
        }

        public string GetValue(string requisiteName)
        {
            // Returns the first value added for the name, or null when there is none.
            return GetValues(requisiteName).FirstOrDefault();
        }

        public IList<string> GetValues(string requisiteName)
        {
            if(requisiteName == null)
                return new List<string>();
            lock(cacheLock)
                return internalCache.ContainsKey(requisiteName) ? internalCache[requisiteName] : new List<string>();
        }
    }
}
