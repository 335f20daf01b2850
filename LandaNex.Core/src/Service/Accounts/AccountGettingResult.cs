/*
 * Pairs an account reported by the server with the stored account it matched; AccountInDB is null
 * when no stored account matched.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountGettingResult
    {
        public AccountGettingResult([NotNull] AccountDto accountOnServer, [CanBeNull] IAccount accountInDB)
        {
            AccountOnServer = accountOnServer ?? throw new System.ArgumentNullException(nameof(accountOnServer));
            AccountInDB = accountInDB;
        }

        [NotNull]
        public AccountDto AccountOnServer { get; }

        [CanBeNull]
        public IAccount AccountInDB { get; }
    }
}
