/*
 * Exception with a fixed user-facing message saying that PFR report checking is closed and
 * pointing the user to other ways to send reports.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions
{
    public class CheckPfrIsNotSupportedException : ApplicationException
    {
        public CheckPfrIsNotSupportedException()
            : base(
                "Проверка отчётов ПФР закрыта.\n\n" +
                "Вы можете отправить отчёт без проверки через Контур.Экстерн Лайт или проверить и отправить его через веб-версию Экстерна. Если возникли вопросы, обратитесь в техподдержку.")
        {
        }
    }
}
