/*
 * Holds user-facing Russian texts for check failures; each public message ends with one shared
 * private sentence, which is joined to it by constant concatenation at compile time.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public static class ErrorMessages
    {
        [NotNull]
        public const string TimeoutMessage = "В данный момент сервис проверки перегружен.\r\nВы можете повторить попытку проверки сведений через некоторое время, либо отправить пачки без проверки. " + buhsoftMessage;

        [NotNull]
        public const string StatusFailedMessage = "Не удалось проверить пачки на сервере. \r\nВы можете повторить попытку проверки сведений через некоторое время. " + buhsoftMessage;

        [NotNull]
        public const string ServiceUnavailableException = "Сервис проверки в данный момент недоступен.\r\nВы можете отправить пачки без проверки. " + buhsoftMessage;

        /// <summary>
        /// Declared after the constants that use it, which C# allows; editing it changes all three
        /// public messages at once.
        /// </summary>
        [NotNull]
        private const string buhsoftMessage = "Также Вы можете проверить сведения программой CheckXML на сайте http://www.buhsoft.ru.";
    }
}
