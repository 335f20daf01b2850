/*
 * Exception raised for a disabled account when preparing printed forms; its Russian message names
 * the account by title and tells the user to re-enable it under the settings menu.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    internal class RequestPrintedFormAccountDisabledException : Exception
    {
        public RequestPrintedFormAccountDisabledException(IAccount account)
            : base(GetDisabledAccountMessage(account))
        {
        }

        private static string GetDisabledAccountMessage(IAccount account)
        {
            return string.Format("Пользователь \"{0}\" отключен. Вы не можете подготавливать печатные формы для отключенного пользователя. При необходимости зайдите в меню \"Настройки/Пользователи и организации\", включите данного пользователя и повторите подготовку печатной формы.", account.Title);
        }
    }
}
