/*
 * Reads accounts with plain GETs through the proxy: either the whole list under {v1}/accounts, or
 * one account with its key put into the route.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Accounts
{
    /// <summary>
    /// The accounts of the signed-in user.
    /// </summary>
    public class AccountsClient : ApiClientBase, IAccountsClient
    {
        public AccountsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public AccountsDto GetAccounts()
        {
            // No key is needed here, because the server answers for the signed-in certificate.
            // These accounts come without their organizations.
            return ClientProxy.Get<AccountsDto>(Route("accounts"));
        }

        [NotNull]
        public AccountDto GetAccount([NotNull] IAccountKey accountKey)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // Unlike the list above, this answer carries the account's organizations.
            return ClientProxy.Get<AccountDto>(Route("accounts", accountKey));
        }
    }
}
