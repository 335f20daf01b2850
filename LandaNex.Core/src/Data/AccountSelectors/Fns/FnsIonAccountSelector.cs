/*
 * Variant of FnsAccountSelector that overrides how a single organization is picked from search
 * results, throwing selection errors that carry hints for the user. One override handles the
 * filtered list and the other the unfiltered source list. Both fall back to the same
 * no-organization or no-account errors when their list is empty.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
    public class FnsIonAccountSelector : FnsAccountSelector
    {
        private const string notFoundAccountAddText = "Возможно, соответствующая информация в программе еще не успела обновиться. Попробуйте обновить информацию для вашего пользователя в меню \"Настройки/Пользователи и организации\".";
        private const string foundDisabledAccountAddText = "Подходящий пользователь \"{0}\" найден, но временно отключен. Зайдите в меню \"Настройки/Пользователи и организации\" и активируйте его.";
        private const string foundDisabledAccountsAddText = "Есть несколько подходящих неактивных пользователей. Зайдите в меню \"Настройки/Пользователи и организации\" и оставьте активным только нужного пользователя.";

        /// <summary>
        /// Passes no settings provider, so the base falls back to the shared settings instance.
        /// </summary>
        public FnsIonAccountSelector([NotNull] IAccountSelectorSource<IOrganization> accountSelectorSource, IAccountManager accountManager)
            : base(accountSelectorSource, accountManager)
        {
        }

        /// <summary>
        /// Exactly one match is returned. Two or more throw AmbiguousAccountSelectionException; for
        /// example, with organizations [A, B] the user is told several users fit.
        /// </summary>
        protected override AccountAndOrganization<IOrganization> GetOneFromGoodOrgs(SearchOrgsResult<IOrganization> filteredList, IAccountSearchCriterion<IOrganization> searchCriterion)
        {
            if (filteredList.Orgs.Count == 1)
                return new AccountAndOrganization<IOrganization>(filteredList.Orgs[0]);
            if (filteredList.Orgs.Count > 1)
                throw new AmbiguousAccountSelectionException(searchCriterion);
            // With an empty list, a criterion bound to a specific account means that account lacks
            // the organization; otherwise no account has it.
            if (searchCriterion.Account != null)
                throw new NoSuitableOrganizationException(searchCriterion, notFoundAccountAddText);
            throw new NoSuitableAccountException(searchCriterion, notFoundAccountAddText);
        }

        /// <summary>
        /// Every non-empty case throws NoSuitableAccountException with AccountIsDisabled set and
        /// the account attached, and its text says the found user is not active.
        /// </summary>
        protected override AccountAndOrganization<IOrganization> GetOneFromBadOrgs([NotNull] SearchOrgsResult<IOrganization> sourceList, IAccountSearchCriterion<IOrganization> searchCriterion)
        {
            if (sourceList.Orgs.Count > 1)
            {
                // Takes the first organization that carries an account as the one to report.
                var account = sourceList.Orgs.First(org => org.Account != null).Account;
                throw new NoSuitableAccountException(searchCriterion, foundDisabledAccountsAddText, true, account);
            }
            if (sourceList.Orgs.Count == 1)
            {
                var account = sourceList.Orgs[0].Account;
                // The title of the single organization's account is inserted into the message.
                var errorMessage = string.Format(foundDisabledAccountAddText, account.Title);
                throw new NoSuitableAccountException(searchCriterion, errorMessage, true, account);
            }
            if (searchCriterion.Account != null)
                throw new NoSuitableOrganizationException(searchCriterion, notFoundAccountAddText);
            throw new NoSuitableAccountException(searchCriterion, notFoundAccountAddText);
        }
    }
}
