/*
 * Creates or updates local accounts for a server name and certificate. The getter matches a
 * server-side account against every stored account, headless ones included. For each match, the
 * description service builds a description from the server account, and the persist service saves
 * it into the matched DB account. CreateOrUpdateAccount handles only the first match, while
 * CreateAccounts saves every match offered for creation and drops those whose save yields null.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountServiceObsolete : IAccountServiceObsolete
    {
        private readonly IAccountManager accountManager;
        private readonly IAccountGetter accountGetter;
        private readonly IAccountDescriptionService accountDescriptionService;
        private readonly IAccountPersistService accountPersistService;

        public AccountServiceObsolete(
            [NotNull] IAccountManager accountManager,
            [NotNull] IAccountGetter accountGetter,
            [NotNull] IAccountDescriptionService accountDescriptionService,
            [NotNull] IAccountPersistService accountPersistService)
        {
            if(accountManager == null)
                throw new ArgumentNullException("accountManager");
            if(accountGetter == null)
                throw new ArgumentNullException("accountGetter");
            if(accountDescriptionService == null)
                throw new ArgumentNullException("accountDescriptionService");
            if(accountPersistService == null)
                throw new ArgumentNullException("accountPersistService");
            this.accountManager = accountManager;
            this.accountGetter = accountGetter;
            this.accountDescriptionService = accountDescriptionService;
            this.accountPersistService = accountPersistService;
        }

        public IAccount CreateOrUpdateAccount(string serverName, Certificate certificate)
        {
            // Empty or whitespace-only names are rejected as well as null, before any lookup.
            if(string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException("serverName");
            if(certificate == null)
                throw new ArgumentNullException("certificate");

            // Headless accounts are included in the candidates, so an existing headless record can
            // be matched and updated.
            var accountGettingResult = accountGetter.GetFirstForCreateOrUpdate(serverName, certificate, accountManager.GetAllIncludingHeadless());

            // May return null when the persist step saved nothing.
            return SaveOrUpdate(serverName, certificate, accountGettingResult);
        }

        public IAccount[] CreateAccounts(string serverName, Certificate certificate)
        {
            if(string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException("serverName");
            if(certificate == null)
                throw new ArgumentNullException("certificate");

            // The Select is deferred; ToArray forces each save in order. Results that came back
            // null are filtered out, so the array can be shorter than the number of matches.
            return accountGetter.GetForCreate(serverName, certificate, accountManager.GetAllIncludingHeadless())
                                .Select(x => SaveOrUpdate(serverName, certificate, x))
                                .Where(x => x != null)
                                .ToArray();
        }

        /// <summary>
        /// AccountOnServer feeds the description request, and AccountInDB becomes the update target
        /// handed to the persist service.
        /// </summary>
        private IAccount SaveOrUpdate(string serverName, Certificate certificate, AccountGettingResult accountGettingResult)
        {
            var accountDataFromServer = accountDescriptionService.GetAccountDescription(serverName, certificate, accountGettingResult.AccountOnServer);
            return accountPersistService.SaveOrUpdate(accountDataFromServer, accountGettingResult.AccountInDB);
        }
    }
}
