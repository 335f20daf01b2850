/*
 * Matches IPFROrganization entries whose INN and KPP equal the selector's InnKpp, registering that
 * comparison as a search attempt. The condition text names the InnKpp and appends the base
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByInnKpp
{
    public class PFRAccountSelectorByInnKppSearchCriterion : AccountSearchCriterion<IPFROrganization>
    {
        private readonly IPFRAccountSelectorByInnKppParam selectorParams;

        public PFRAccountSelectorByInnKppSearchCriterion(
            [NotNull] IPFRAccountSelectorByInnKppParam selectorParams,
            [CanBeNull] Guid? organizationId = null,
            [CanBeNull] IAccount account = null) : base(selectorParams, organizationId, account)
        {
            this.selectorParams = selectorParams ?? throw new ArgumentNullException(nameof(selectorParams));
            AddSearchAttempt(SearchFor);
        }

        public override string GetSearchConditionDescription()
        {
            // Individuals are labelled by INN alone and others by INN-KPP, so the text reads as
            // ИНН-КПП "<short InnKpp>" followed by the base description.
            var innKppDescription = selectorParams.InnKpp.IsIndividual ? "ИНН" : "ИНН-КПП";
            return innKppDescription + " \"" + selectorParams.InnKpp.ToShortString() + "\" " + base.GetSearchConditionDescription();
        }

        private SearchOrgsResult<IPFROrganization> SearchFor(ICollection<IPFROrganization> organizations)
        {
            // Materializes the matches with ToList, so the result does not re-run the filter.
            return new SearchOrgsResult<IPFROrganization>(organizations.Where(HasInnKppFromParams).ToList());
        }

        private bool HasInnKppFromParams(IInnKppProvider organization)
        {
            // Builds an InnKpp from the organization and relies on InnKpp.Equals for the
            // comparison.
            return new InnKpp(organization.Inn, organization.Kpp).Equals(selectorParams.InnKpp);
        }
    }
}
