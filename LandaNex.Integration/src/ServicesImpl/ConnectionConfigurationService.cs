/*
 * Maps the core connection settings, the timeout and the proxy fields, to and from the flat
 * IConnectionSettings shape used by integration clients. GetConnectionSettings copies the fields
 * out of coreSettingsProvider.Settings and turns the proxy mode enum into its name.
 * SetConnectionSettings writes the fields back onto the provider's Settings, parses the name back
 * into ProxySettingMode, and then calls Save.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using static TelnoVik.GARLENOR.LandaNex.Core.Settings.ProxySetting;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class ConnectionConfigurationService : IConnectionConfigurationService
    {
        public ConnectionConfigurationService([NotNull] IKELiteCoreSettingsProvider coreSettingsProvider)
        {
            this.coreSettingsProvider = coreSettingsProvider;
        }

        [NotNull]
        public IConnectionSettings GetConnectionSettings()
        {
            // The values are copied into a new ConnectionSettings object, so changing the returned
            // object leaves the provider's settings as they were until SetConnectionSettings is
            // called.
            var settings = coreSettingsProvider.Settings;
            return new ConnectionSettings
                {
                    Timeout = settings.Advanced.Timeout,
                    ProxySettingMode = settings.Proxy.Mode.ToString(),
                    ProxyAddress = settings.Proxy.Address,
                    ProxyPort = settings.Proxy.Port,
                    ProxyUsername = settings.Proxy.Username,
                    ProxyPassword = settings.Proxy.Password,
                };
        }

        public void SetConnectionSettings([NotNull] IConnectionSettings connectionSettings)
        {
            IntergationInvoker.Invoke(() =>
                {
                    var settings = coreSettingsProvider.Settings;
                    settings.Advanced.Timeout = connectionSettings.Timeout;
                    // The mode string must name a ProxySettingMode member, for example the value
                    // that GetConnectionSettings produced with ToString.
                    settings.Proxy.Mode = connectionSettings.ProxySettingMode.ParseEnum<ProxySettingMode>();
                    settings.Proxy.Address = connectionSettings.ProxyAddress;
                    settings.Proxy.Port = connectionSettings.ProxyPort;
                    settings.Proxy.Username = connectionSettings.ProxyUsername;
                    settings.Proxy.Password = connectionSettings.ProxyPassword;
                    // Save comes after every field has been assigned, so the provider persists the
                    // whole updated set in one call.
                    coreSettingsProvider.Save();
                });
        }

        [NotNull]
        public string ServiceName => "ConnectionConfigurationService";

        private readonly IKELiteCoreSettingsProvider coreSettingsProvider;
    }
}
