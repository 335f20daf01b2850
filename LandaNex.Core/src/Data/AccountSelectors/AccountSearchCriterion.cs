/*
 * Tells an account search which organizations and accounts to pick. A criterion holds an ordered
 * list of search attempts, each a function from organizations to a SearchOrgsResult, and
 * SearchOrgs returns the first result that found anything. The constructor registers an attempt by
 * organization id. Derived classes append more attempts through AddSearchAttempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public class SearchOrgsResult<TOrg>
    {
        public SearchOrgsResult([NotNull] IList<TOrg> orgs)
        {
            if(orgs == null)
                throw new ArgumentNullException("orgs");
            // Computed once from the list given here, so items added to that list later do not
            // change it.
            FoundSomething = orgs.Count > 0;
            Orgs = orgs;
        }

        public bool FoundSomething { get; }
        public IList<TOrg> Orgs { get; }

        /// <summary>
        /// Builds a new instance over an empty array on each access, with FoundSomething false.
        /// </summary>
        public static SearchOrgsResult<TOrg> Empty => new SearchOrgsResult<TOrg>(new TOrg[0]);
    }

    public class AccountSearchCriterion<TOrg> : IAccountSearchCriterion<TOrg>, IAccountSearchCriterionDescription where TOrg : IOrganization
    {
        public AccountSearchCriterion(IAccountSelectorParams selectorParams, Guid? organizationId = null, IAccount account = null)
        {
            Params = selectorParams;
            this.organizationId = organizationId ?? Guid.Empty;
            Account = account;
            // With no organization id the field holds Guid.Empty, and this first attempt returns
            // Empty, so the search falls through to any attempts added later.
            AddSearchAttempt(orgs => this.organizationId == Guid.Empty ? SearchOrgsResult<TOrg>.Empty : new SearchOrgsResult<TOrg>(orgs.Where(organization => organization.OrganizationId == this.organizationId).ToList()));
        }

        public virtual string GetSearchConditionDescription()
        {
            // Each part is empty when its value is absent, so a criterion with neither gives an
            // empty string.
            var orgIdDescription = organizationId != Guid.Empty ? string.Format(", OrgID \"{0}\"", organizationId) : string.Empty;
            var accountDescription = Account != null ? string.Format(", Пользователь \"{0}\"", Account) : string.Empty;
            return orgIdDescription + accountDescription;
        }

        public SearchOrgsResult<TOrg> SearchOrgs(ICollection<TOrg> orgs)
        {
            // Attempts run in the order they were added. For example, if the id attempt matches
            // zero organizations and a second attempt matches two, the second attempt's two-item
            // result is returned.
            foreach(var attempt in searchAttempts)
            {
                var result = attempt(orgs);
                if(result.FoundSomething)
                    return result;
            }
            return SearchOrgsResult<TOrg>.Empty;
        }

        public bool SearchCondition(IAccount account)
        {
            // A null Account accepts every account. Otherwise only an account with the same Id
            // passes.
            return Account == null || account.Id == Account.Id;
        }

        public virtual bool FilterCondition(TOrg organization)
        {
            // Drops organizations whose own account is disabled. Derived classes may override this
            // test.
            return !organization.GetAccount().Disabled;
        }

        public IAccount Account { get; }

        public string OrganizationKey => Params.GetOrganizationKey();

        public IAccountSelectorParams Params { get; }

        public override string ToString()
        {
            return GetSearchConditionDescription();
        }

        protected void AddSearchAttempt(Func<ICollection<TOrg>, SearchOrgsResult<TOrg>> attempt)
        {
            searchAttempts.Add(attempt);
        }

        private readonly Guid organizationId;
        private readonly IList<Func<ICollection<TOrg>, SearchOrgsResult<TOrg>>> searchAttempts = new List<Func<ICollection<TOrg>, SearchOrgsResult<TOrg>>>();
    }
}
