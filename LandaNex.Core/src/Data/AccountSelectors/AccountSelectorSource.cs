/*
 * Supplies accounts and their organizations to account selectors through an account manager.
 * GetAccounts returns all accounts, or only active ones when the flag given at construction is
 * set. GetOrganizations reads an account's FnsOrganizations. The one-argument constructor picks
 * all accounts.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    internal class AccountSelectorSource : IAccountSelectorSource<IOrganization>
    {
        public AccountSelectorSource([NotNull] IAccountManager accountManager)
            : this(accountManager, false)
        {
        }

        public AccountSelectorSource([NotNull] IAccountManager accountManager, bool selectActiveAccountsOnly)
        {
            this.accountManager = accountManager;
            this.selectActiveAccountsOnly = selectActiveAccountsOnly;
        }

        public IEnumerable<IAccount> GetAccounts() => selectActiveAccountsOnly ? accountManager.GetAllActive() : accountManager.GetAll();

        public IEnumerable<IOrganization> GetOrganizations(IAccount account) => account.FnsOrganizations.GetAll();

        [NotNull]
        private readonly IAccountManager accountManager;
        private readonly bool selectActiveAccountsOnly;
    }
}
