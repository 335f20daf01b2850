/*
 * Selector sources built over an account sequence given at construction. GetAccounts hands back
 * that same sequence, and each subclass decides how organizations are read from an account.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    internal abstract class TrivialAccountSelectorSource<TOrg> : IAccountSelectorSource<TOrg> where TOrg : IOrganization
    {
        protected TrivialAccountSelectorSource([NotNull] IEnumerable<IAccount> accounts)
        {
            // The sequence is kept by reference, not copied, so a lazy sequence is evaluated again
            // each time a caller iterates GetAccounts.
            this.accounts = accounts;
        }

        [NotNull]
        public IEnumerable<IAccount> GetAccounts() => accounts;

        [NotNull]
        public abstract IEnumerable<TOrg> GetOrganizations([NotNull] IAccount account);

        [NotNull]
        private readonly IEnumerable<IAccount> accounts;
    }

    internal class PfrTrivialAccountSelectorSource : TrivialAccountSelectorSource<IPFROrganization>
    {
        public PfrTrivialAccountSelectorSource([NotNull] IEnumerable<IAccount> accounts)
            : base(accounts)
        {
        }

        /// <summary>
        /// Takes the organizations from the account's PfrOrganizations, so this source yields PFR
        /// organizations.
        /// </summary>
        public override IEnumerable<IPFROrganization> GetOrganizations(IAccount account) => account.PfrOrganizations.GetAll();
    }
}
