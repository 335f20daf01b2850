/*
 * Keeps the reg-number match of its base but makes FilterCondition also reject any organization
 * that needs registration.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber
{
	internal class PfrAccountSearchCriterion : PfrAccountSimpleSearchCriterion
	{
		public PfrAccountSearchCriterion(IPfrAccountSelectorParams pfrSelectorParams, Guid? organizationId, IAccount account)
			: base(pfrSelectorParams, organizationId, account)
		{
		}

		public override bool FilterCondition(IPFROrganization organization)
		{
			// Both conditions must hold; the base is evaluated first, so NeedsRegistration is read
			// only for organizations that pass it.
			return base.FilterCondition(organization) && !organization.NeedsRegistration;
		}
	}
}
