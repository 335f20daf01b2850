using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Используется для хранения настроек подключения.
    /// </summary>
    [ComVisible(false)]
    public interface IConnectionSettings
    {
        /// <summary>
        /// Задержка на выполнение.
        /// </summary>
        int Timeout
        {
            // Timeout is an int.
            get;
            set;
        }

        /// <summary>
        /// Режим настроек прокси.
        /// </summary>
        string ProxySettingMode
        {
            // ProxySettingMode is a string.
            get;
            set;

        }

        /// <summary>
        /// Адрес прокси.
        /// </summary>
            string ProxyAddress
        {
            // The address and port are held separately.
            get;
            set;
        }

        /// <summary>
        /// Порт прокси.
        /// </summary>
            int ProxyPort
        {
            // ProxyPort is an int.
            get;
            set;
        }

        /// <summary>
        /// Имя пользователя для прокси
        /// </summary>
            string ProxyUsername
        {
            // ProxyUsername is read-write.
            get;
            set;
        }


        /// <summary>
        /// Пароль для прокси.
        /// </summary>
            string ProxyPassword
        {
            // ProxyPassword is stored as a plain string.
            get;
            set;
        }
    }
}
