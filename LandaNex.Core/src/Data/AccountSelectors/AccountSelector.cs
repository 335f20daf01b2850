/*
 * Picks exactly one organization, together with its account, that matches a search criterion built
 * from report-specific parameters, and reports failures through typed selection exceptions. The
 * flow runs from `CreateCriterion` to the accounts that pass `SearchCondition`, then to all of
 * their organizations, which are split by `FilterCondition` into usable ("good") and filtered-out
 * ("bad") ones, and finally to `SearchOrgs`. `FindSuitableAccount` is the lenient path: it returns
 * null unless the good organizations yield exactly one result. `GetSuitableAccount` is the strict
 * path: it runs the `GetSuitableAccountPreCheck` hook first and then either returns one result or
 * throws. The virtual exception builders let subclasses change the messages without touching the
 * flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public abstract class AccountSelector<TOrg, TParam> : IAccountSelector<TOrg, TParam>
        where TOrg : IOrganization
        where TParam : IAccountSelectorParams
    {
        public AccountAndOrganization<TOrg> FindSuitableAccount(TParam param, Guid? organizationId = null, IAccount account = null)
        {
            // Subclasses decide how the parameters become a criterion; both public entry points
            // share this step.
            var searchCriterion = CreateCriterion(param, organizationId, account);
            return FindSuitableAccount(searchCriterion);
        }

        public AccountAndOrganization<TOrg> GetSuitableAccount(TParam param, Guid? organizationId = null, IAccount account = null)
        {
            // The hook runs before any search, so an override can abort the strict path early; the
            // lenient path never calls it.
            GetSuitableAccountPreCheck();
            var searchCriterion = CreateCriterion(param, organizationId, account);
            return GetSuitableAccount(searchCriterion);
        }

        [CanBeNull]
        internal AccountAndOrganization<TOrg> FindSuitableAccount([NotNull] IAccountSearchCriterion<TOrg> searchCriterion)
        {
            if(searchCriterion == null)
                throw new ArgumentNullException("searchCriterion");
            // The sequence is enumerated only once here, inside `SearchGoodOrgs`, so it is not
            // materialized.
            var organizationsFromSuitableAccounts = GetOrgsFromSutableAccount(searchCriterion);
            var result = SearchGoodOrgs(searchCriterion, organizationsFromSuitableAccounts);
            // Zero results and several results both give null, so callers cannot tell a missing
            // match from an ambiguous one.
            if(result.FoundSomething && result.Orgs.Count == 1)
                return new AccountAndOrganization<TOrg>(result.Orgs[0]);
            return null;
        }

        [NotNull]
        internal AccountAndOrganization<TOrg> GetSuitableAccount([NotNull] IAccountSearchCriterion<TOrg> searchCriterion)
        {
            if(searchCriterion == null)
                throw new ArgumentNullException("searchCriterion");
            // It is materialized because it is enumerated twice: once for the good organizations
            // and again for the bad ones.
            var organizationsFromSuitableAccounts = GetOrgsFromSutableAccount(searchCriterion).ToList();
            var goodOrgsResult = SearchGoodOrgs(searchCriterion, organizationsFromSuitableAccounts);
            if(goodOrgsResult.FoundSomething)
                return GetOneFromGoodOrgs(goodOrgsResult, searchCriterion);
            // This is reached only when the good organizations gave nothing. Rerunning the same
            // search over the organizations that failed the filter tells "nothing matches at all"
            // apart from "a match exists but was filtered out".
            var badOrganizations = organizationsFromSuitableAccounts.Where(o => !searchCriterion.FilterCondition(o)).ToList();
            var badOrgsResult = searchCriterion.SearchOrgs(badOrganizations);
            return GetOneFromBadOrgs(badOrgsResult, searchCriterion);
        }

        protected virtual void GetSuitableAccountPreCheck()
        {
        }

        [NotNull]
        protected virtual AccountAndOrganization<TOrg> GetOneFromGoodOrgs(SearchOrgsResult<TOrg> filteredList, IAccountSearchCriterion<TOrg> searchCriterion)
        {
            // One result is returned. Several results become an ambiguity error. A result that
            // reports `FoundSomething` but holds no organizations becomes the empty-search error.
            if(filteredList.Orgs.Count == 1)
                return new AccountAndOrganization<TOrg>(filteredList.Orgs[0]);
            if(filteredList.Orgs.Count > 1)
                throw GetAmbiguousSelectionException(searchCriterion, filteredList.Orgs.Select(o => new AccountAndOrganization<TOrg>(o)));
            throw GetEmptySearchedListException(searchCriterion);
        }

        [NotNull]
        protected virtual AccountAndOrganization<TOrg> GetOneFromBadOrgs([NotNull] SearchOrgsResult<TOrg> sourceList, IAccountSearchCriterion<TOrg> searchCriterion)
        {
            // An empty list means no organization matched even without the filter. A non-empty
            // list means a match exists but was rejected by `FilterCondition`, so the second
            // exception names the rejected account.
            if(sourceList.Orgs.Count == 0)
                throw GetEmptySearchedListException(searchCriterion);
            throw GetEmptyFilteredListException(searchCriterion, sourceList.Orgs.Select(o => new AccountAndOrganization<TOrg>(o)));
        }

        protected virtual AccountSelectionException GetEmptySearchedListException(IAccountSearchCriterion<TOrg> searchCriterion)
        {
            // When the caller already fixed an account, the failure is about the organization
            // within it; otherwise no account qualified. Both exceptions carry the same
            // user-facing hint.
            if (searchCriterion.Account != null)
                return new NoSuitableOrganizationException(searchCriterion, "Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".");

            return new NoSuitableAccountException(searchCriterion, "Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".");
        }

        protected virtual AccountSelectionException GetEmptyFilteredListException(IAccountSearchCriterion<TOrg> searchCriterion, [NotNull] IEnumerable<AccountAndOrganization<TOrg>> sourceList)
        {
            // `First` needs a non-empty list; `GetOneFromBadOrgs` calls this only after checking
            // that the count is not zero. The `true` flag and the account are passed along with a
            // message saying the matching account was found but is disabled.
            var account = sourceList.First().Account;
            return new NoSuitableAccountException(searchCriterion, string.Format("Подходящий пользователь \"{0}\" найден, но временно отключен.", account.Title), true, account);
        }

        protected abstract IAccountSearchCriterion<TOrg> CreateCriterion(TParam param, Guid? organizationId, [CanBeNull] IAccount account);

        private static SearchOrgsResult<TOrg> SearchGoodOrgs(IAccountSearchCriterion<TOrg> searchCriterion, IEnumerable<TOrg> orgsCollection)
        {
            var filteredOrganizations = orgsCollection.Where(searchCriterion.FilterCondition).ToList();
            return searchCriterion.SearchOrgs(filteredOrganizations);
        }

        private IEnumerable<TOrg> GetOrgsFromSutableAccount(IAccountSearchCriterion<TOrg> searchCriterion)
        {
            // Each account that passes `SearchCondition` contributes all of its organizations, so
            // organizations from different accounts end up in one flat sequence.
            return accountSelectorSource.GetAccounts().Where(searchCriterion.SearchCondition).SelectMany(account => accountSelectorSource.GetOrganizations(account)
                                                                                                            );
        }

        private static AccountSelectionException GetAmbiguousSelectionException(IAccountSearchCriterion<TOrg> searchCriterion, [NotNull] IEnumerable<AccountAndOrganization<TOrg>> filteredList)
        {
            // Only whether there is one distinct account or more than one matters, so at most two
            // are taken. For example, three matching organizations under a single account give an
            // organization-level ambiguity naming that account, while organizations spread over
            // two accounts give an account-level ambiguity.
            var accounts = filteredList.Select(accAndOrg => accAndOrg.Account).Distinct().Take(2).ToList();
            if(accounts.Count == 1)
                return new AmbiguousOrganizationSelectionException(searchCriterion, accounts[0]);
            return new AmbiguousAccountSelectionException(searchCriterion);
        }

        protected AccountSelector([NotNull] IAccountSelectorSource<TOrg> accountSelectorSource)
        {
            if(accountSelectorSource == null)
                throw new ArgumentNullException("accountSelectorSource");
            this.accountSelectorSource = accountSelectorSource;
        }

        [NotNull]
        private readonly IAccountSelectorSource<TOrg> accountSelectorSource;
    }
}
