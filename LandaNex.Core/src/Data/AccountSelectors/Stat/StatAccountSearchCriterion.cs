/*
 * Finds the organization for a statistics report by its OKPO, using two search attempts registered
 * in order. The first requires the OKPO to match exactly. The second treats a 14-character report
 * OKPO as belonging to a separate subdivision. It looks for the single organization whose
 * 8-character OKPO is a prefix of it, whose account has the subdivision opportunity enabled
 * according to the injected checker, and whose account is not disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Stat
{
    public class StatAccountSearchCriterion : AccountSearchCriterion<IOrganization>
    {
        public StatAccountSearchCriterion([NotNull] IStatSeparateSubdivisionOrgSelectorChecker statSeparateSubdivisionOrgSelectorChecker,
                                          [NotNull] IStatAccountSelectorParams statSelectorParams,
                                          [CanBeNull] Guid? organizationId = null,
                                          [CanBeNull] IAccount account = null)
            : base(statSelectorParams, organizationId, account)
        {
            this.statSeparateSubdivisionOrgSelectorChecker = statSeparateSubdivisionOrgSelectorChecker ?? throw new ArgumentNullException(nameof(statSeparateSubdivisionOrgSelectorChecker));
            this.statSelectorParams = statSelectorParams ?? throw new ArgumentNullException(nameof(statSelectorParams));
            // The first attempt compares the raw OKPO strings without trimming.
            AddSearchAttempt(orgs => new SearchOrgsResult<IOrganization>(orgs.Where(org => org.Okpo == statSelectorParams.Okpo).ToList()));
            AddSearchAttempt(orgs => new SearchOrgsResult<IOrganization>(SearchAsSeparateSubdivision(orgs)));
        }

        public override string GetSearchConditionDescription()
        {
            return "ОКПО: \"" + statSelectorParams.Okpo + "\"" +
                   base.GetSearchConditionDescription();
        }

        private List<IOrganization> SearchAsSeparateSubdivision(ICollection<IOrganization> orgs)
        {
            var paramsOkpo = statSelectorParams?.Okpo?.Trim();
            // Only a 14-character OKPO, after trimming, is treated as a subdivision. Any other
            // length makes this attempt return an empty list.
            if (paramsOkpo?.Length == 14)
            {
                var parentOrganizations = orgs.Where(org => IsSeparateSubdivision(org, paramsOkpo)).ToList();
                // Several candidate parents, or one whose account is disabled, give an empty list
                // rather than an ambiguity.
                if (parentOrganizations.Count == 1 && !parentOrganizations[0].GetAccount()
                                                                               .Disabled)
                {
                    return parentOrganizations;
                }
            }
            return new List<IOrganization>();
        }

        private bool IsSeparateSubdivision([NotNull] IOrganization org, [NotNull] string subdivisionCandidateOkpo)
        {
            if (org.Account == null)
            {
                return false;
            }
            var orgOkpo = org.Okpo?.Trim();
            if (orgOkpo?.Length != 8)
            {
                return false;
            }
            if (!statSeparateSubdivisionOrgSelectorChecker.OpportunityEnabled(org.Account))
            {
                return false;
            }
            // For example, "12345678" is a prefix of "12345678000001", so that organization counts
            // as the parent.
            return subdivisionCandidateOkpo.StartsWith(orgOkpo);
        }

        private readonly IStatSeparateSubdivisionOrgSelectorChecker statSeparateSubdivisionOrgSelectorChecker;
        private readonly IStatAccountSelectorParams statSelectorParams;
    }
}
