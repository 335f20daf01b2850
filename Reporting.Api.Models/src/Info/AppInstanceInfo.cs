using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации о запущенном экземпляре приложения
    /// </summary>
    public class AppInstanceInfo : AppInstanceClientInfo, IAppInfo
    {
        /// <summary>
        /// Код приложения, например 'exam-client'
        /// </summary>
        public string ApplicationCode { get; set; }

        /// <summary>
        /// UTC time the server issued the instance, returned in the create response.
        /// </summary>
        public DateTime IssueDatetimeUtc { get; set; }
    }
}
