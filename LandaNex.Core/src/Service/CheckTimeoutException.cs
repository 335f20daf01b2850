/*
 * Exception for a timed-out document check, with a fixed message asking the user to retry later.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System;

    public class CheckTimeoutException : ApplicationException
    {
        public CheckTimeoutException()
            : base("Время ожидания проверки документа истекло. Повторите попытку позднее")
        {
        }
    }
}
