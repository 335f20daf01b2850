/*
 * Lets COM callers read and replace connection settings held by the core service. Reading copies
 * the core settings into a new COM ConnectionSettings. Writing copies a COM settings object into a
 * new core ConnectionSettings and hands it to the core service. These copies are the only link
 * between the two types, so a change a COM caller makes on a returned object reaches the core
 * service only when it is passed back through SetConnectionSettings.
 */
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    /// <summary>
    /// COM facade that copies the timeout and proxy settings between the COM and core settings
    /// types field by field.
    /// </summary>
    [ComVisible(true), Guid("D52563E5-0FC1-4202-9C7E-C62BA398BA46"), ClassInterface(ClassInterfaceType.None)]
    public class ConnectionConfigurationService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IConnectionConfigurationService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IConnectionConfigurationService sourceService;

        private ConnectionConfigurationService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IConnectionConfigurationService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName { 
            get { return sourceService.ServiceName; }
        }

        [NotNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IConnectionSettings GetConnectionSettings()
        {
            // Each call builds a new COM object, so a caller who edits one returned instance
            // changes neither other instances nor the core settings.
            var sourceConnectionSettings = sourceService.GetConnectionSettings();
            // The timeout and the proxy fields are copied here. A property added to the settings must
            // also be added to this list and to the list in SetConnectionSettings.
            return new ConnectionSettings{
                Timeout = sourceConnectionSettings.Timeout,
                ProxyAddress = sourceConnectionSettings.ProxyAddress,
                ProxyPassword = sourceConnectionSettings.ProxyPassword,
                ProxyPort = sourceConnectionSettings.ProxyPort,
                ProxySettingMode = sourceConnectionSettings.ProxySettingMode,
                ProxyUsername = sourceConnectionSettings.ProxyUsername};
        }

        /// <summary>
        /// A complete new core settings object is built from the given values, so a property left
        /// unset on the COM object is passed as its default, such as Timeout 0 or a null
        /// ProxyAddress. A null argument throws NullReferenceException when the first property is
        /// read.
        /// </summary>
        public void SetConnectionSettings([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IConnectionSettings connectionSettings)
        {
            sourceService.SetConnectionSettings(new TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ConnectionSettings{
                Timeout = connectionSettings.Timeout,
                ProxyAddress = connectionSettings.ProxyAddress,
                ProxyPassword = connectionSettings.ProxyPassword,
                ProxyPort = connectionSettings.ProxyPort,
                ProxySettingMode = connectionSettings.ProxySettingMode,
                ProxyUsername = connectionSettings.ProxyUsername});
        }

        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IConnectionConfigurationService Create([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IService sourceService)
        {
            // The cast throws InvalidCastException when the given service does not implement the
            // core connection configuration interface.
            return new ConnectionConfigurationService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IConnectionConfigurationService)sourceService);
        }
    }
}
