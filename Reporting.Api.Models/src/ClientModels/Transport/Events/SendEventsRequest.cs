using System;
using System.Collections.Generic;
using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels.Transport.Events
{
    /// <summary>
    /// Запрос на отправку события
    /// </summary>
    public class SendEventsRequest
    {
        /// <summary>
        /// Информация об отправивщем приложении
        /// </summary>
        public AppInstanceClientInfo AppInstance { get; set; }

        /// <summary>
        /// Информация о событии
        /// </summary>
        public List<EventInfo> EventsInfo { get; set; }

        /// <summary>
        /// Информация о сессии приложения
        /// </summary>
        public SessionInfo SessionInfo { get; set; }

        /// <summary>
        /// Локальное время события с машины отправляющей
        /// </summary>
        public DateTime LocalReportTimeUtc { get; set; }

        /// <summary>
        /// Если true, для события будет использоваться время сервера
        /// </summary>
        public bool UseServerTime { get; set; } = true;
    }
}
