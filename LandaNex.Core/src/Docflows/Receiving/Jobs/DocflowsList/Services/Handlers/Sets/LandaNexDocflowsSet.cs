/*
 * Holds at most one docflow per key, keeping the one with the latest last-change time. Put checks
 * the map for an existing entry for the same key and replaces it only when the newcomer is
 * strictly newer. Enumerating the set yields the map's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Sets
{
    public class LandaNexDocflowsSet : IKELiteDocflowsSet
    {
        public LandaNexDocflowsSet([NotNull] IDCKeyExtractor dcKeyExtractor)
        {
            this.dcKeyExtractor = dcKeyExtractor ?? throw new ArgumentNullException(nameof(dcKeyExtractor));
            map = new DCKeyToValueMap<LandaNexDocflow>();
        }

        public void Put(LandaNexDocflow docflow)
        {
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            var dcKey = dcKeyExtractor.ExtractFrom(docflow);
            var docflowFromMap = map.GetOrDefault(dcKey);
            // Example for one id: 10:00 then 09:00 keeps 10:00, and 09:00 then 10:00 ends with
            // 10:00. With equal times the first one put stays.
            if(IsDocflowFromMapLessRelevant(docflowFromMap, docflow))
                map.Put(dcKey, docflow);
        }

        public IEnumerator<LandaNexDocflow> GetEnumerator()
        {
            // Order follows the map's dictionary, not insertion or time.
            return map.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private bool IsDocflowFromMapLessRelevant(LandaNexDocflow docflowFromMap, LandaNexDocflow docflow)
        {
            // A missing entry always lets the new docflow in. Otherwise it needs a strictly later
            // LastChangeDateTimeUTC.
            return docflowFromMap == null || docflowFromMap.LastChangeDateTimeUTC < docflow.LastChangeDateTimeUTC;
        }

        private readonly IDCKeyExtractor dcKeyExtractor;
        private readonly IDCKeyToValueMap<LandaNexDocflow> map;
    }
}
