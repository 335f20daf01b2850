/*
 * Exception for an organization with no TOGS code. Its message names the organization by full
 * title and tells the user where to fill in the code and how to refresh the user data afterwards.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportOrganizationMissingTogsException : ApplicationException
    {
        public StatReportOrganizationMissingTogsException([NotNull] IOrganization organization)
            : base(GetExceptionMessage(organization))
        {
        }

        /// <summary>
        /// Static because it runs as the base-constructor argument, before the instance exists.
        /// </summary>
        private static string GetExceptionMessage([NotNull] IOrganization organization)
        {
            return String.Format(missingTogsTextFormat, organization.GetFullTitle());
        }

        private const string missingTogsTextFormat = "Не указан код ТОГС. Необходимо заполнить его у организации {0} в системе «Контур-Экстерн» (меню «Реквизиты плательщика»), после чего обновить информацию по пользователю в «К-Э Лайт» (меню «Настройки/Пользователи и организации», кнопка «Обновить»).";
    }
}
