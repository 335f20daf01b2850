using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации о приложении
    /// </summary>
    public class AppInfo : IAppInfo
    {
        /// <summary>
        /// Код приложения, например 'exam-client'
        /// </summary>
        public string ApplicationCode { get; set; }

        /// <summary>
        /// Идентификатор приложения
        /// </summary>
        public Guid ApplicationId { get; set; }
    }
}
