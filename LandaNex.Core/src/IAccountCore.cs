/*
 * Declares the account operations: listing all or only active accounts, two id lookups (Find and
 * Get), creating one or several accounts from a server name and certificate thumbprint, per-field
 * setters keyed by id, and syncing one account with its server.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IAccountCore
    {
        IAccount[] GetAllAccounts();

        IAccount[] GetActiveAccounts();

        IAccount FindAccountById(string id);

        IAccount GetAccountById(string id);

        IAccount CreateAccount(string serverName, string certificateThumbprint);

        IAccount[] CreateAccounts(string serverName, string certificateThumbprint);

        void SetAccountEnabled(string id, bool enabled);

        void SetAccountMriCode(string id, string mriCode);

        void SetAccountCertificate(string id, string certificateThumbprint);

        void SyncAccountWithServer(string id);
    }
}
