/*
 * Selects an IPFROrganization by reg number from a fixed account list, using
 * PfrAccountSearchCriterion and turning empty results into user-facing errors. An empty search
 * yields NoSuitablePfrAccountException for the stored regNumber. When matches exist but none pass
 * the filter, the error depends on whether any matching account is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber
{
	public class PfrAccountSelector : AccountSelector<IPFROrganization, IPfrAccountSelectorParams>
	{
		private readonly string regNumber;

		public PfrAccountSelector([NotNull] IEnumerable<IAccount> accounts, string regNumber)
			: base(new PfrTrivialAccountSelectorSource(accounts))
		{
			this.regNumber = regNumber;
		}

		protected override IAccountSearchCriterion<IPFROrganization> CreateCriterion(IPfrAccountSelectorParams pfrSelectorParams, Guid? organizationId, IAccount account)
		{
			return new PfrAccountSearchCriterion(pfrSelectorParams, organizationId, account);
		}

		protected override AccountSelectionException GetEmptySearchedListException(IAccountSearchCriterion<IPFROrganization> searchCriterion)
		{
			return new NoSuitablePfrAccountException(searchCriterion, regNumber);
		}

		protected override AccountSelectionException GetEmptyFilteredListException(IAccountSearchCriterion<IPFROrganization> searchCriterion, IEnumerable<AccountAndOrganization<IPFROrganization>> sourceList)
		{
			// A pair whose account is enabled is reported as a blocked organization; for example,
			// pairs (disabled A, enabled B) report B's organization.
			var blockedAccountAndOrganization = sourceList.FirstOrDefault(accAndOrg => !accAndOrg.Account.Disabled);
			if (blockedAccountAndOrganization != null)
				return new OrganizationBlockedException(searchCriterion, regNumber, blockedAccountAndOrganization.Organization);
			// No pair has an enabled account, so the first pair's account is reported as disabled.
			var account = sourceList.First().Account;
			var errorMessage = string.Format("Подходящий пользователь \"{0}\" временно отключен.", account.Title);
			return new NoSuitableAccountException(searchCriterion, errorMessage, true, account);
		}
	}
}
