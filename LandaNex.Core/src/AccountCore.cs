/*
 * Exposes account operations by id and certificate thumbprint and passes them to the account
 * utility. A thumbprint is first resolved through the certificate store, and the raw bytes of the
 * match are wrapped in a Cryptography.Certificate before any account call. Id strings are parsed
 * to Guid, so a malformed id throws a FormatException before the utility is reached. Each enable,
 * code or certificate change first loads the account with GetAccountById and then passes that
 * object to an Update overload.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class AccountCore : IAccountCore
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Utility.IAccountUtility accountUtility;
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Tool.IX509CertificateRetriever certificateRetriever;

        public AccountCore(
            TelnoVik.GARLENOR.LandaNex.Core.Utility.IAccountUtility accountUtility,
            TelnoVik.GARLENOR.LandaNex.Core.Tool.IX509CertificateRetriever certificateRetriever)
        {
            this.accountUtility = accountUtility;
            this.certificateRetriever = certificateRetriever;
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount[] GetAllAccounts()
        {
            return accountUtility.GetAccounts();
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount[] GetActiveAccounts()
        {
            return accountUtility.GetActiveAccounts();
        }

        /// <summary>
        /// Resolves the certificate first, so an unknown thumbprint fails with ApplicationException
        /// and the server is never contacted.
        /// </summary>
        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount CreateAccount(string serverName, string certificateThumbprint)
        {
            var certificate = GetCertificate(certificateThumbprint);

            return accountUtility.CreateAccountFromServer(serverName, certificate);
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount[] CreateAccounts(string serverName, string certificateThumbprint)
        {
            var certificate = GetCertificate(certificateThumbprint);

            return accountUtility.CreateAccountsFromServer(serverName, certificate);
        }

        public void SetAccountEnabled(string id, bool enabled)
        {
            // The Update overload takes a disabled flag, so enabled is inverted, and the existing
            // MriCode is passed back unchanged.
            var account = GetAccountById(id);

            accountUtility.Update(account, account.MriCode, !enabled);
        }

        public void SetAccountMriCode(string id, string mriCode)
        {
            var account = GetAccountById(id);

            // Keeps the current Disabled value so that only the code changes.
            accountUtility.Update(account, mriCode, account.Disabled);
        }

        public void SetAccountCertificate(string id, string certificateThumbprint)
        {
            var account = GetAccountById(id);
            var certificate = GetCertificate(certificateThumbprint);

            accountUtility.Update(account, certificate);
        }

        public void SyncAccountWithServer(string id)
        {
            var account = GetAccountById(id);

            accountUtility.UpdateAccountFromServer(account);
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount FindAccountById(string id)
        {
            return accountUtility.FindAccount(new Guid(id));
        }

        /// <summary>
        /// Delegates to GetAccount, while FindAccountById uses FindAccount; both parse the id with
        /// new Guid, which throws on null or malformed text.
        /// </summary>
        public TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount GetAccountById(string id)
        {
            return accountUtility.GetAccount(new Guid(id));
        }

        private TelnoVik.GARLENOR.Cryptography.Certificate GetCertificate(string certificateThumbprint)
        {
            // A null result means no certificate with this thumbprint exists in the store, and
            // that case becomes an ApplicationException instead of an account call with no
            // certificate.
            var certDotNet = certificateRetriever.FindCertificateInStore(certificateThumbprint);
            if (certDotNet == null)
                throw new ApplicationException("Сертификат не найден");
            return new TelnoVik.GARLENOR.Cryptography.Certificate(certDotNet.GetRawCertData());
        }
    }
}
