/*
 * Declares storage of BadTransactionInfo records: counting per PackageInfoTypeMark, saving,
 * removing, collecting BadDCInfo ids, and recording or clearing a failure for a PackageInfo;
 * several members are marked obsolete.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IBadTransactionInfoManager
    {
        long Count([NotNull] PackageInfoTypeMark packageInfoTypeMark);

        void SaveOrUpdate([NotNull] BadTransactionInfo badTransactionInfo);

        [Obsolete("Не используется")]
        void Remove([NotNull] BadTransactionInfo badTransactionInfo);

        /// <summary>
        /// Takes the Type values to exclude as params, so it can be called with no arguments; the
        /// id array is annotated non-null.
        /// </summary>
        [NotNull]
        Guid[] GetBadDCInfoUniqueIds([NotNull] params Type[] exceptionTypesToExclude);

        /// <summary>
        /// The two UpdateOrCreate overloads differ only in whether an account is supplied; in both
        /// the exception may be null.
        /// </summary>
        [Obsolete("Убрать после перевода всего на списки")]
        void UpdateOrCreate([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [CanBeNull] Exception exception);

        [Obsolete("Убрать после перевода всего на списки")]
        void UpdateOrCreate([NotNull] PackageInfo packageInfo, [CanBeNull] Exception exception);

        [Obsolete("Убрать после перевода всего на списки")]
        void Remove([NotNull] PackageInfo packageInfo);
    }
}
