/*
 * Adds typed lookups for one TDC type to IDCManager: Find that may return null, Get annotated
 * non-null, active items, and saving an empty item from an id and a time.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDCManager<TDC> : IDCManager where TDC : IDC
    {
        [CanBeNull]
        TDC Find(Guid dcId);

        [NotNull]
        TDC Get(Guid dcId);

        [NotNull]
        TDC[] GetActive();

        [NotNull]
        TDC SaveEmptyDC(Guid id, DateTime dateTime);
    }
}
