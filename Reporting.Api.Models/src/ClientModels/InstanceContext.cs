using Reporting.Api.Models.Info;

namespace Reporting.Api.Models.ClientModels
{
    /// <summary>
    /// Groups everything identifying one running app: instance, session and machine environment.
    /// </summary>
    public class InstanceContext
    {
        /// <summary>
        /// Информация о приложении
        /// </summary>
        public AppInstanceClientInfo AppInstance { get; set; }

        /// <summary>
        /// Информация о текущей сессии
        /// </summary>
        public SessionInfo SessionInfo { get; set; }

        /// <summary>
        /// Информация об окружении выполнения приложения
        /// </summary>
        public SystemInfo SystemInfo { get; set; }
    }
}
