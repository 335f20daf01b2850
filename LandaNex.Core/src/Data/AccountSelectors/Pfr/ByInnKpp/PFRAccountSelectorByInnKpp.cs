/*
 * Selects an IPFROrganization by InnKpp from a fixed account list wrapped in
 * PfrTrivialAccountSelectorSource, matching through PFRAccountSelectorByInnKppSearchCriterion. The
 * innKpp and regNumber given to the constructor serve only the empty-search error, which reports
 * them through NoSuitablePfrOrganizationException. The InnKpp actually matched comes from the
 * params passed to each lookup. The params class validates that InnKpp and keys organizations by
 * its short string.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp
{
    public class PFRAccountSelectorByInnKpp : AccountSelector<IPFROrganization, IPFRAccountSelectorByInnKppParam>
    {
        private readonly InnKpp innKpp;
        private readonly string regNumber;

        public PFRAccountSelectorByInnKpp([NotNull] IEnumerable<IAccount> accounts, InnKpp innKpp, string regNumber)
            : base(new PfrTrivialAccountSelectorSource(accounts))
        {
            this.innKpp = innKpp;
            this.regNumber = regNumber;
        }

        protected override IAccountSearchCriterion<IPFROrganization> CreateCriterion(IPFRAccountSelectorByInnKppParam pfrSelectorParams, Guid? organizationId, IAccount account)
        {
            return new PFRAccountSelectorByInnKppSearchCriterion(pfrSelectorParams, organizationId, account);
        }

        protected override AccountSelectionException GetEmptySearchedListException(IAccountSearchCriterion<IPFROrganization> searchCriterion)
        {
            // Reports the constructor's regNumber; a null value makes the exception constructor
            // throw ArgumentNullException.
            return new NoSuitablePfrOrganizationException(searchCriterion, innKpp, regNumber);
        }
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp
{
    public class PFRAccountSelectorByInnKppParam : IPFRAccountSelectorByInnKppParam
    {
        public PFRAccountSelectorByInnKppParam([NotNull] InnKpp innKpp)
        {
            // A null InnKpp throws at once, so the criterion and GetOrganizationKey can read it
            // without checks.
            InnKpp = innKpp ?? throw new ArgumentNullException(nameof(innKpp));
        }

        public InnKpp InnKpp { get; }

        public string GetOrganizationKey()
        {
            return InnKpp.ToShortString();
        }
    }
}
