/*
 * Matches IPFROrganization entries that list the requested reg number among their RegNumbers,
 * registering that test as a search attempt and describing the condition by the reg number.
 * PfrAccountSearchCriterion builds on it with a stricter filter.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber
{
	internal class PfrAccountSimpleSearchCriterion : AccountSearchCriterion<IPFROrganization>
    {
        public PfrAccountSimpleSearchCriterion(IPfrAccountSelectorParams pfrSelectorParams, Guid? organizationId, IAccount account)
            : base(pfrSelectorParams, organizationId, account)
        {
            this.pfrSelectorParams = pfrSelectorParams;
            // The lambda reads pfrSelectorParams through PfrRegnumEquals when the attempt runs,
            // and the field is set just before it is registered.
            AddSearchAttempt(orgs => new SearchOrgsResult<IPFROrganization>(orgs.Where(PfrRegnumEquals).ToList()));
        }

        public override string GetSearchConditionDescription()
        {
            return "регистрационный номер организации: \"" + pfrSelectorParams.PfrRegNumber + "\"" + base.GetSearchConditionDescription();
        }

        private bool PfrRegnumEquals(IPFROrganization organization)
        {
            // Exact membership: an organization with several reg numbers matches if any one of
            // them equals the requested value.
            return organization.RegNumbers.Contains(pfrSelectorParams.PfrRegNumber);
        }

        private readonly IPfrAccountSelectorParams pfrSelectorParams;
	}
}
