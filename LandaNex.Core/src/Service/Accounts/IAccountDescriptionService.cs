/*
 * Assembles a non-null IAccountDescription from a server name, a certificate and an AccountDto,
 * none of which may be null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountDescriptionService
    {
        [NotNull]
        IAccountDescription GetAccountDescription([NotNull] string serverName, [NotNull] Certificate certificate, [NotNull] AccountDto accountDto);
    }
}
