using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    /// <summary>
    ///     Сервис для работы с актуальной версией системы.
    /// </summary>
    [ComVisible(false)]
    public class LatestVersionService : ILatestVersionService
    {
        /// <summary>
        ///     Конструктор.
        /// </summary>
        /// <param name="autoUpdateService"> Сервис автообновления. </param>
        [ContainerConstructor, UsedImplicitly]
        public LatestVersionService(IAutoUpdateService autoUpdateService)
        {
            this.autoUpdateService = autoUpdateService;
        }

        /// <summary>
        ///     Получить наименование сервиса.
        /// </summary>
        public string ServiceName => "LatestVersionService";

        /// <summary>
        ///     Получить актуальную версию системы.
        /// </summary>
        public IVersionDescriptor GetLatestVersion()
        {
            // The check must run first so that the info read on the next line reflects the default
            // server's current state.
            autoUpdateService.CheckForUpdatesUsingDefaultServer();
            var autoUpdateInfo = autoUpdateService.GetAutoUpdateInfoFromDefaultServer();
            // Returns null both when no info is available and when no version is better than the
            // installed one.
            if (autoUpdateInfo?.BestVersionToUpdateTo == null)
                return null;
            
            return VersionDescriptor.Create(autoUpdateInfo.BestVersionToUpdateTo);
        }

        /// <summary>
        ///     Сервис автообновления.
        /// </summary>
        private readonly IAutoUpdateService autoUpdateService;
    }
}
