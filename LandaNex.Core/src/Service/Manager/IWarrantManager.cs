/*
 * Declares warrant handling. A locally cached warrant item is found by organization (null is
 * allowed both in and out) and saved. A warrant document is added to an FNS circulation, and an
 * organization's entry is removed if it exists.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IWarrantManager
    {
        [CanBeNull]
        WarrantDBCacheItem FindWarrantInfoLocal([CanBeNull] IOrganization organization);

        void SaveWarrantInfoLocal([NotNull] WarrantDBCacheItem warrantInfoLocal);

        void AddWarrant(
            [NotNull] IFnsDC dc,
            [NotNull] IDocumentProxy warrantDocumentProxy,
            DateTime creationTime);

        void RemoveIfExists(IOrganization organization);
    }
}
