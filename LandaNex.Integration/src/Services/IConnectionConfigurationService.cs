using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Сервис для управления настройками соединения.
    /// </summary>
    [ComVisible(false)]
    public interface IConnectionConfigurationService : IService
    {
        /// <summary>
        /// Вернуть настройки подключения.
        /// </summary>
        [NotNull]
        IConnectionSettings GetConnectionSettings();

        /// <summary>
        /// Назначить настройки подключения.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения</param>
        void SetConnectionSettings([NotNull]IConnectionSettings connectionSettings);
    }
}
