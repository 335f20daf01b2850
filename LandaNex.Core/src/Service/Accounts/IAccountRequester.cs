/*
 * Requests the AccountsDto for a server name and certificate; the result is never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountRequester
    {
        [NotNull]
        AccountsDto RequestFor([NotNull] string serverName, [NotNull] Certificate certificate);
    }
}
