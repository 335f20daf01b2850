/*
 * Account selector for statistics reports. It builds each `StatAccountSearchCriterion` with the
 * injected separate-subdivision checker and reads accounts through an `AccountSelectorSource` over
 * the account manager. When no organization matches, it raises `NoSuitableAccountException` with a
 * fixed message listing the likely causes.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Stat
{
    public class StatAccountSelector : AccountSelector<IOrganization, IStatAccountSelectorParams>
    {
        public StatAccountSelector([NotNull] IAccountManager accountManager, 
            [NotNull] IStatSeparateSubdivisionOrgSelectorChecker statSeparateSubdivisionOrgSelectorChecker)
            : base(new AccountSelectorSource(accountManager))
        {
            // The checker is kept only so that every criterion this selector creates can use it
            // for the subdivision fallback.
            this.statSeparateSubdivisionOrgSelectorChecker = statSeparateSubdivisionOrgSelectorChecker ?? throw new ArgumentNullException(nameof(statSeparateSubdivisionOrgSelectorChecker));
        }

        protected override AccountSelectionException GetEmptySearchedListException(IAccountSearchCriterion<IOrganization> searchCriterion)
        {
            // This always returns the account-level exception, even when the criterion carries a
            // fixed account, so the base's organization-level variant is never produced here.
            return new NoSuitableAccountException(searchCriterion, notFoundComment);
        }

        protected override IAccountSearchCriterion<IOrganization> CreateCriterion(IStatAccountSelectorParams statSelectorParams, Guid? organizationId, IAccount account)
        {
            return new StatAccountSearchCriterion(statSeparateSubdivisionOrgSelectorChecker, statSelectorParams, organizationId, account);
        }

        /// <summary>
        /// A user-facing text listing four numbered possible causes, each with a suggested action,
        /// joined with newline separators.
        /// </summary>
        private const string notFoundComment =
"Возможные причины, по которым отчет не может быть добавлен:\n" +
"1. В отчете указано неправильное значение ОКПО. В этом случае отредактируйте отчет.\n" +
"2. В реквизитах организации, за которую подготовлен отчет, не указано значение ОКПО. В этом случае укажите его в системе «Контур-Экстерн» (меню «Реквизиты плательщика»).\n" +
"3. Информация по пользователю в «К-Э Лайт» не обновлена. В этом случае обновите ее (меню «Настройки/Пользователи и организации», кнопка «Обновить»).\n" +
"4. Организация, за которую подготовлен отчет, не добавлена в список организаций на обслуживании в «Контур-Экстерн». В этом случае добавьте ее и укажите для нее значение ОКПО.";
        
        private readonly IStatSeparateSubdivisionOrgSelectorChecker statSeparateSubdivisionOrgSelectorChecker;
    }
}
