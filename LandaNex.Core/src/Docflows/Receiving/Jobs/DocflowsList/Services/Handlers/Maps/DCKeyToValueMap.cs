/*
 * Map from docflow key to a non-null value.
 */
using System;
using System.Collections.Generic;

using LandaNex.Common.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps
{
    public class DCKeyToValueMap<TValue> : IDCKeyToValueMap<TValue>
        where TValue : class
    {
        public DCKeyToValueMap()
        {
            // Keyed by the Guid inside the key rather than by DCKey itself. DCKey has no equality
            // override, so two separately built keys with the same id still find the same entry.
            dictionary = new Dictionary<Guid, TValue>();
        }

        public void Put(DCKey key, TValue value)
        {
            if(key == null)
                throw new ArgumentNullException(nameof(key));
            if(value == null)
                throw new ArgumentNullException(nameof(value));
            // The indexer overwrites silently, so the last Put for an id wins.
            dictionary[key.DCId] = value;
        }

        public TValue GetOrDefault(DCKey key)
        {
            if(key == null)
                throw new ArgumentNullException(nameof(key));
            // LandaNexDocflowsSet treats a null result as meaning no entry yet.
            return dictionary.GetOrDefault(key.DCId);
        }

        /// <summary>
        /// A live view of the dictionary values, whose order is not guaranteed.
        /// </summary>
        public IEnumerable<TValue> Values => dictionary.Values;

        private readonly Dictionary<Guid, TValue> dictionary;
    }
}
