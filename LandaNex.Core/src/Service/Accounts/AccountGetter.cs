/*
 * Requests every account the server reports for a certificate and pairs each one with a compatible
 * stored account, if any, for the create and update flows. Each public method validates its
 * arguments and makes one request through RequestAccounts, which throws when the server returns no
 * accounts. Accounts are compared by user id alone, through the compatible-account finder. The
 * results say which server accounts to create (AccountInDB null) and which to update.
 */
using System;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using log4net;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountGetter : IAccountGetter
    {
        public AccountGetter([NotNull] IAccountRequester accountRequester, [NotNull] ICompatibleAccountFinder compatibleAccountFinder)
        {
            this.accountRequester = accountRequester ?? throw new ArgumentNullException(nameof(accountRequester));
            this.compatibleAccountFinder = compatibleAccountFinder ?? throw new ArgumentNullException(nameof(compatibleAccountFinder));
        }

        /// <summary>
        /// Uses only the first server account. Example: with stored accounts [X, Y] where only Y
        /// has that account's user id, the result pairs it with Y; if neither matches, AccountInDB
        /// is null.
        /// </summary>
        public AccountGettingResult GetFirstForCreateOrUpdate(string serverName, Certificate certificate, IAccount[] accountsInDBToUpdate)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException(nameof(serverName));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            if (accountsInDBToUpdate == null)
                throw new ArgumentNullException(nameof(accountsInDBToUpdate));

            // Index 0 always exists because RequestAccounts throws on an empty list.
            var serverAccount = RequestAccounts(serverName, certificate).Accounts[0];
            foreach (var accountInDBToUpdate in accountsInDBToUpdate)
            {
                if (IsCompatible(serverAccount, accountInDBToUpdate))
                    return new AccountGettingResult(serverAccount, accountInDBToUpdate);
            }
            return new AccountGettingResult(serverAccount, null);
        }

        /// <summary>
        /// Keeps the server accounts that match none of the excluded stored accounts. An empty
        /// exclusion array keeps them all, and the result is empty when every one already has a
        /// match.
        /// </summary>
        public AccountGettingResult[] GetForCreate(string serverName, Certificate certificate, IAccount[] accountsInDBToExclude)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException(nameof(serverName));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            if (accountsInDBToExclude == null)
                throw new ArgumentNullException(nameof(accountsInDBToExclude));

            return RequestAccounts(serverName, certificate)
                   .Accounts
                   .Where(x => !HasCompatible(x, accountsInDBToExclude))
                   .Select(x => new AccountGettingResult(x, null))
                   .ToArray();
        }

        /// <summary>
        /// Returns every server account whose user id matches the given stored account, each paired
        /// with it; the array is empty if none match.
        /// </summary>
        public AccountGettingResult[] GetForUpdate(string serverName, Certificate certificate, IAccount accountInDBToUpdate)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException(nameof(serverName));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            if (accountInDBToUpdate == null)
                throw new ArgumentNullException(nameof(accountInDBToUpdate));

            return RequestAccounts(serverName, certificate)
                   .Accounts
                   .Where(x => IsCompatible(x, accountInDBToUpdate))
                   .Select(x => new AccountGettingResult(x, accountInDBToUpdate))
                   .ToArray();
        }

        /// <summary>
        /// Logs before and after the request with the certificate thumbprint, and turns an empty
        /// response into an ApplicationException, so callers never see zero accounts.
        /// </summary>
        private AccountsDto RequestAccounts(string serverName, Certificate certificate)
        {
            log.Info($"Запрос пользователей на сервере '{serverName}' по сертификату '{certificate.GetThumbprint()}'");
            var accounts = accountRequester.RequestFor(serverName, certificate);
            log.Info($"Сервер '{serverName}' вернул {accounts.Accounts.Length}' пользователей для сертификата '{certificate.GetThumbprint()}'");
            if (accounts.Accounts.Length == 0)
                throw new ApplicationException($"Не удалось получить ни одного пользователя для сертификата '{certificate.GetThumbprint()}'");
            return accounts;
        }

        /// <summary>
        /// Any over an empty array is false, so a server account with no stored accounts to compare
        /// counts as having no compatible one.
        /// </summary>
        private bool HasCompatible(AccountDto serverAccount, params IAccount[] accounts)
        {
            return accounts.Any(x => IsCompatible(serverAccount, x));
        }

        private bool IsCompatible(AccountDto serverAccount, IAccount account)
        {
            return compatibleAccountFinder.IsCompatible(serverAccount.UserId, account);
        }

        private readonly IAccountRequester accountRequester;
        private readonly ICompatibleAccountFinder compatibleAccountFinder;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
