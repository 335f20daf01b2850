/*
 * Exception for an overloaded check service. It carries a fixed message suggesting a retry later
 * or sending without a check, and sets HelpLink to the FAQ topic.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions
{
    public class CheckPfrServiceTimeoutException : ApplicationException
    {
        public CheckPfrServiceTimeoutException()
            : base(
                "В данный момент сервис проверки перегружен.\r\nВы можете повторить попытку проверки сведений через некоторое время, либо отправить пачки без проверки. Также Вы можете проверить сведения программой CheckXML на сайте http://www.buhsoft.ru.")
        {
            // Lets a UI showing this exception open the matching help topic.
            HelpLink = HelpTopics.FAQ_CheckServiceNotAvalaible;
        }
    }
}
