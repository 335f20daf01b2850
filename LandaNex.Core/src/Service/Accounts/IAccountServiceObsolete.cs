/*
 * Obsolete calls that, for a server and certificate, create or update one account, which may
 * return null, or create accounts as a non-null array; each use warns at compile time.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    [Obsolete("jsmith. Uses only for integration interface. Don't use it on other places")]
    public interface IAccountServiceObsolete
    {
        [CanBeNull]
        IAccount CreateOrUpdateAccount([NotNull] string serverName, [NotNull] Certificate certificate);

        [NotNull]
        IAccount[] CreateAccounts([NotNull] string serverName, [NotNull] Certificate certificate);
    }
}
