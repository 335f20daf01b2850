/*
 * Declares storage of BadDCInfo records: counting, fetching by ids, finding by own id, by dcId or
 * by PackageInfo, saving, removing, and get-or-create.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IBadDCInfoManager
    {
        long Count();
        long Count([NotNull] PackageInfoTypeMark packageInfoTypeMark);

        /// <summary>
        /// Takes ids as params, so a call with no ids compiles; the returned collection is
        /// annotated non-null.
        /// </summary>
        [NotNull]
        ICollection<BadDCInfo> Get([NotNull]params Guid[] ids);

        [CanBeNull]
        BadDCInfo Find(Guid badDCId);

        [CanBeNull]
        BadDCInfo FindByDCid(Guid dcId);

        void SaveOrUpdate([NotNull] BadDCInfo badDCInfo);
        void Remove(Guid badDCInfoId);
        void Remove([NotNull] BadDCInfo badDCInfo);

        /// <summary>
        /// Unlike Find with a PackageInfo, which may return null, GetOrCreate is annotated to
        /// return a record and needs the account as well.
        /// </summary>
        [NotNull]
        BadDCInfo GetOrCreate([NotNull] IAccount account, [NotNull] PackageInfo packageInfo);

        [CanBeNull]
        BadDCInfo Find([NotNull] PackageInfo packageInfo);
    }
}
