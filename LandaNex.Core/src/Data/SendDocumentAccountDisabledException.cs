/*
 * Internal exception raised for a disabled account; its message quotes the account title and
 * points the user to the settings menu to re-enable the user and resend the documents.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    class SendDocumentAccountDisabledException : Exception
    {
        public SendDocumentAccountDisabledException(IAccount account)
            : base(GetDisabledAccountMessage(account))
        {
        }

        private static string GetDisabledAccountMessage(IAccount account)
        {
            return "Пользователь \"" + account.Title +
                   "\" отключен. Вы не можете отправлять документы для отключенного пользователя. При необходимости зайдите в меню \"Настройки/Пользователи и организации\", включите данного пользователя и повторите отправку документов.";
        }
    }
}
