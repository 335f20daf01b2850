/*
 * Wraps one cached value with a LastAccess stamp set at creation and a reference to the
 * linked-list node that holds its key, so that node can be reached without searching the list.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Caching
{
    public class CacheValue<TCacheKey, TCacheValue>
    {
        public CacheValue(TCacheValue value)
        {
            LastAccess = DateTime.Now;
            Value      = value;
        }

        public LinkedListNode<KeyValuePair<TCacheKey, CacheValue<TCacheKey, TCacheValue>>> IndexRef { get; set; }

        public DateTime   LastAccess { get; set; }
        public TCacheValue Value        { get; set; }
    }
}
