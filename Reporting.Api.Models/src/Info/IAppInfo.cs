using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации о приложении
    /// </summary>
    public interface IAppInfo
    {
        /// <summary>
        /// Код приложения, например 'exam-client'
        /// </summary>
        string ApplicationCode { get; set; }

        /// <summary>
        /// Идентификатор приложения
        /// </summary>
        Guid ApplicationId { get; set; }
    }
}
