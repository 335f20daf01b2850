/*
 * Updates every active account one at a time and returns one AccountUpdateInfo per account, in the
 * order the manager returned them. Each update gets the account's own ServerName, Certificate and
 * MriCode. A failure on one account is caught and logged, and is stored with that account, so the
 * remaining accounts are still processed.
 */
using System;
using System.Collections.Generic;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountMassUpdateService : IAccountMassUpdateService
    {
        private readonly IAccountManager accountManager;
        private readonly IAccountUpdateService accountUpdateService;
        private static readonly ILog log = LogManager.GetLogger("Core");

        public AccountMassUpdateService(
            [NotNull] IAccountManager accountManager,
            [NotNull] IAccountUpdateService accountUpdateService)
        {
            if(accountManager == null)
                throw new ArgumentNullException("accountManager");
            if(accountUpdateService == null)
                throw new ArgumentNullException("accountUpdateService");
            this.accountManager = accountManager;
            this.accountUpdateService = accountUpdateService;
        }

        public IList<AccountUpdateInfo> UpdateActive()
        {
            log.Info("Обновляем всех активных пользователей.");
            var activeAccounts = accountManager.GetAllActive();
            // Capacity matches the active count because exactly one entry is added per account,
            // whether its update succeeds or fails.
            var result = new List<AccountUpdateInfo>(activeAccounts.Length);
            foreach(var accountInDB in activeAccounts)
            {
                // Reset on each pass so an exception from an earlier account is never reported
                // against this one.
                Exception lastException = null;
                try
                {
                    accountUpdateService.Update(accountInDB, accountInDB.ServerName, accountInDB.Certificate, accountInDB.MriCode);
                }
                catch(Exception e)
                {
                    lastException = e;
                    log.Error(e);
                }
                // Added in both outcomes; a null exception in the info means the update finished
                // without throwing.
                result.Add(new AccountUpdateInfo(accountInDB, lastException));
            }
            return result;
        }
    }
}
