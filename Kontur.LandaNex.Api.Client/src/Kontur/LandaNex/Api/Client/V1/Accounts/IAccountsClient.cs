using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Accounts
{
    public interface IAccountsClient
    {
        /// <summary>
        /// GET {v1}/accounts: the accounts of the certificate the connector signs in with.
        /// </summary>
        [NotNull]
        AccountsDto GetAccounts();

        /// <summary>
        /// GET {v1}/accounts/{accountKey}: the account with its organizations.
        /// </summary>
        [NotNull]
        AccountDto GetAccount([NotNull] IAccountKey accountKey);
    }
}
