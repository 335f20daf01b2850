using System;
using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels.Transport.Events
{
    /// <summary>
    /// Ответ на добавление события
    /// </summary>
    public class SendEventsResponse
    {
        /// <summary>
        /// Информация о приложении отвечающем
        /// Если id приложения равен Guid.Empty, то время не определено
        /// </summary>
        public AppInfo ResponseAppInfo { get; set; }

        /// <summary>
        /// Текущее время сервера сбора статистики для указанного приложения
        /// </summary>
        public DateTime EventsDatetimeUtc { get; set; }
    }
}
