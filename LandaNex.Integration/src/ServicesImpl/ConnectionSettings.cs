/*
 * Holds timeout and proxy settings as plain settable properties with no validation, so unset
 * numbers read 0 and unset strings read null; the class is hidden from COM.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class ConnectionSettings : IConnectionSettings
    {
        #region IConnectionSettings Members

        public int Timeout { get; set; }
        public string ProxySettingMode { get; set; }
        public string ProxyAddress { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }

        #endregion
    }
}
