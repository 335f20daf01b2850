/*
 * A search criterion over accounts and organizations of type TOrg. One predicate tests an account,
 * another filters an organization, and SearchOrgs narrows a collection of organizations into a
 * SearchOrgsResult.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public interface IAccountSearchCriterion<TOrg> : IAccountSearchCriterionDescription where TOrg : IOrganization
    {
        bool SearchCondition(IAccount account);
        bool FilterCondition(TOrg organization);
        SearchOrgsResult<TOrg> SearchOrgs(ICollection<TOrg> orgs);
    }
}
