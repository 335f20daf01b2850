namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    /// <summary>
    /// Proxy and advanced network settings shared by the core settings.
    /// </summary>
    public interface IConnectionSetting
    {
        /// <summary>
        /// Настройка использования прокси-сервера и данных для его использования 
        /// </summary>
        ProxySetting Proxy { get; }
        /// <summary>
        /// Расширенные настройки сетевого соединения
        /// </summary>
        AdvancedSetting Advanced { get; }
    }
}
