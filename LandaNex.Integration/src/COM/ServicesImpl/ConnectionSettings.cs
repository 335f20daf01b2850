/*
 * Holds the timeout and proxy values as plain read-write properties that the configuration service
 * copies in and out, with no check on any value.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("6576C84C-C2B4-4944-B47E-C3F10441DA1E"), ClassInterface(ClassInterfaceType.None)]
    public class ConnectionSettings : IConnectionSettings
    {
        #region Implementation of IConnectionSettings

        /// <summary>
        /// Starts at 0, and the string properties start at null, until a caller sets them.
        /// </summary>
        public int Timeout { get; set; }
        public string ProxySettingMode { get; set; }
        public string ProxyAddress { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUsername { get; set; } 
        public string ProxyPassword { get; set; }

        #endregion
    }
}
