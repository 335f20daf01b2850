using System;
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации о запущенном экземпляре приложения
    /// </summary>
    public class AppInstanceClientInfo
    {
        /// <summary>
        /// Идентификатор экземпляра приложения
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Идентификатор приложения
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// Версия приложения
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Account and client identifiers of the instance; may be null when nothing is known yet.
        /// </summary>
        public InstanceIdInfo InstanceIdInfo { get; set; }
    }
}
