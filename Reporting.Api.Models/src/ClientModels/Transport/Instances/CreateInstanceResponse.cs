using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels.Transport.Instances
{
    /// <summary>
    /// Ответ на создание экземпляра приложения
    /// </summary>
    public class CreateInstanceResponse
    {
        /// <summary>
        /// Информация об запущенном экземпляре приложения
        /// </summary>
        public AppInstanceInfo Instance { get; set; }
    }
}
