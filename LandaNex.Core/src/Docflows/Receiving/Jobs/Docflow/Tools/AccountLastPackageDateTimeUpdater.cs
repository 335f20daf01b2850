/*
 * Moves an account's stored last package date for the docflow's DC type forward to the docflow's
 * SendDateTime, never backward. It reports whether anything changed, and retries never change the
 * date. The new date is written to a freshly loaded copy of the account, which is then saved, and
 * also to the caller's account object.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public class AccountLastPackageDateTimeUpdater : IAccountLastPackageDateTimeUpdater
    {
        public AccountLastPackageDateTimeUpdater(
            [NotNull] IDCTypeDetector dcTypeDetector,
            [NotNull] IAccountPackageMarkService accountPackageMarkService,
            [NotNull] IAccountManager accountManager)
        {
            this.dcTypeDetector = dcTypeDetector ?? throw new ArgumentNullException(nameof(dcTypeDetector));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.accountManager = accountManager ?? throw new ArgumentNullException(nameof(accountManager));
        }

        public bool Update(IAccount account, LandaNexDocflow docflow, bool isJobRetry)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (isJobRetry) // запрет на изменение даты пакета при ретрае
                return false;
            var dcType = dcTypeDetector.DetectFor(docflow);
            var sendDateTime = docflow.SendDateTime;
            // The comparison is strict. If the stored date is 10:00, a send time of 10:05 updates
            // it and returns true, while 10:00 or 09:55 leaves it alone and returns false.
            if (accountPackageMarkService.GetLastPackageDateTime(account, dcType) < sendDateTime)
            {
                // The account is reloaded by id, and that reloaded instance is the one saved. The
                // caller's instance is updated only after SaveOrUpdate returns, so if saving
                // throws, the caller's object keeps its old date.
                var accountToUpdate = accountManager.GetAccount(account.Id);
                accountPackageMarkService.SetLastPackageDateTime(accountToUpdate, dcType, sendDateTime);
                accountManager.SaveOrUpdate(accountToUpdate);
                accountPackageMarkService.SetLastPackageDateTime(account, dcType, sendDateTime);
                return true;
            }
            return false;
        }

        private readonly IDCTypeDetector dcTypeDetector;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAccountManager accountManager;
    }
}
