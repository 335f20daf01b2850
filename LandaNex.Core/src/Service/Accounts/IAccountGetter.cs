/*
 * Resolves accounts for a server name and certificate as AccountGettingResult values: all
 * candidates for creation, excluding the given database accounts; all results for updating one
 * database account; and a single first result for create-or-update. Every array and result is
 * annotated never null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountGetter
    {
        /// <summary>
        /// Marked Obsolete, so each use draws a compiler warning.
        /// </summary>
        [NotNull]
        [Obsolete("jsmith. Uses only for integration interface. Don't use it on other places")]
        AccountGettingResult GetFirstForCreateOrUpdate(
            [NotNull] string serverName,
            [NotNull] Certificate certificate,
            [NotNull] IAccount[] accountsInDBToUpdate);

        [NotNull]
        AccountGettingResult[] GetForCreate(
            [NotNull] string serverName,
            [NotNull] Certificate certificate,
            [NotNull] IAccount[] accountsInDBToExclude);

        [NotNull]
        AccountGettingResult[] GetForUpdate(
            [NotNull] string serverName,
            [NotNull] Certificate certificate,
            [NotNull] IAccount accountInDBToUpdate);
    }
}
