/*
 * Local cache of warrant items. It can list all items, find one by account Guid with inn and kpp
 * strings, save an item and remove one.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IWarrantLocalInfoCore
    {
        ICollection<WarrantDBCacheItem> GetAll();
        WarrantDBCacheItem Find(Guid accountId, string inn, string kpp);
        void Save(WarrantDBCacheItem item);
        void Remove(WarrantDBCacheItem item);
    }
}
