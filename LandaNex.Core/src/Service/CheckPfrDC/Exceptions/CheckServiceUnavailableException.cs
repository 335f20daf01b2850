/*
 * Transport exception for an unreachable check service. It wraps the underlying cause as the inner
 * exception, carries a fixed message and sets the FAQ HelpLink.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions
{
    public class CheckServiceUnavailableException : KETransportException
    {
        public CheckServiceUnavailableException(Exception innerException)
            : base(
                "Сервис проверки в данный момент недоступен.\r\nВы можете отправить пачки без проверки. Также Вы можете проверить сведения программой CheckXML на сайте http://www.buhsoft.ru.",
                innerException)
        {
            // Same help topic as the timeout exception, so both cases lead the user to one FAQ
            // entry.
            HelpLink = HelpTopics.FAQ_CheckServiceNotAvalaible;
        }
    }
}
