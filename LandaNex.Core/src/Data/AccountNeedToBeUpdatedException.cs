/*
 * Builds an exception whose message names the account through its ToUIString result and tells the
 * user to refresh that user's information before continuing.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class AccountNeedToBeUpdatedException : ApplicationException
    {
        public AccountNeedToBeUpdatedException(IAccount account) : base(GetMessage(account))
        {
        }

        private static string GetMessage(IAccount account)
        {
            // The message is user-facing Russian text pointing to the "Settings/Users and
            // organizations" menu and its "Update" button.
            return $"Для продолжения работы необходимо обновить информацию по пользователю \"{account.ToUIString()}\". Перейдите в меню \"Настройки/Пользователи и организации\", выберите соответствующего пользователя и нажмите \"Обновить\".";
        }
    }
}
