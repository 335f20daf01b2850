using System;
using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels.Transport.Instances
{
    /// <summary>
    /// Запрос на создание экземпляра приложения
    /// </summary>
    public class CreateInstanceRequest
    {
        /// <summary>
        /// Идентификатор приложения
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// Локальное время отправки запроса с машины приложения
        /// </summary>
        public DateTime LocalDateTimeUtc { get; set; }

        /// <summary>
        /// Информация об окружении выполнения приложения
        /// </summary>
        public SystemInfo SystemInfo { get; set; }

        /// <summary>
        /// Версия приложения
        /// </summary>
        public string Version { get; set; }
    }
}
