using System;
using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels.Transport.Errors
{
    /// <summary>
    /// Запрос на регистрацию ошибки
    /// </summary>
    public class SendErrorRequest
    {
        /// <summary>
        /// Информация о приложении в котором произошла ошибка
        /// </summary>
        public AppInstanceClientInfo AppInstance { get; set; }

        /// <summary>
        /// Информация о сообщении и уровне лога
        /// </summary>
        public LogEventInfo LogEventInfo { get; set; }

        /// <summary>
        /// Информация об исключении
        /// </summary>
        public ExceptionInfo Exception { get; set; }

        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Локальное время ошибки с машины отправляющей
        /// </summary>
        public DateTime LocalReportTimeUtc { get; set; }

        /// <summary>
        /// How many times the same error was seen, carried over from the report; null when not
        /// counted.
        /// </summary>
        public int? TimesOccured { get; set; }
    }
}
