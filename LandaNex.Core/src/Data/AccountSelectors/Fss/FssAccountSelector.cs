/*
 * Account selector for FSS reports. It reads accounts through an `AccountSelectorSource` built on
 * the account manager, creates an `FssAccountSearchCriterion` for each search, and replaces the
 * empty-search error message with a hint about filling in FSS reporting details.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fss
{
    public class FssAccountSelector : AccountSelector<IOrganization, IFssAccountSelectorParams>
    {
        public FssAccountSelector([NotNull] IAccountManager accountManager)
            : base(new AccountSelectorSource(accountManager))
        {
        }

        protected override AccountSelectionException GetEmptySearchedListException(IAccountSearchCriterion<IOrganization> searchCriterion)
        {
            // Unlike the base version, this always returns `NoSuitableAccountException`, even when
            // the criterion carries a fixed account.
            return new NoSuitableAccountException(searchCriterion,
                "Возможно, необходимо заполнить информацию для отчетности ФСС в меню \"Настройки/Пользователи и организации\".");
        }

        protected override IAccountSearchCriterion<IOrganization> CreateCriterion(IFssAccountSelectorParams selectorParams, Guid? organizationId, IAccount account)
        {
            return new FssAccountSearchCriterion(selectorParams, organizationId, account);
        }
    }
}
