/*
 * Exception with a fixed message for a failed server-side check of PFR packs, suggesting a retry
 * or a check by another program.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions
{
    public class CheckServiceFailedException : ApplicationException
    {
        public CheckServiceFailedException()
            : base(
                "Не удалось проверить пачки на сервере. \r\nВы можете повторить попытку проверки сведений через некоторое время. Также Вы можете проверить сведения программой CheckXML на сайте http://www.buhsoft.ru.")
        {
        }
    }
}
