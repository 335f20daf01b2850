using System;

namespace Reporting.Api.Models.ClientModels.Transport.Instances
{
    /// <summary>
    /// Запрос на дополнение информации об экземпляре приложения
    /// </summary>
    public class UpdateInstanceInfoRequest
    {
        /// <summary>
        /// Инстанс
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Replaces the instance's account and client data identified by InstanceId.
        /// </summary>
        public InstanceIdInfo InstanceIdInfo { get; set; }
    }
}
