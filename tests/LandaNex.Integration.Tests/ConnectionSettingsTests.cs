/*
 * Integration tests of connection and proxy settings. They are written through the
 * ConnectionConfigurationService of the managed app or of the COM app. They are read back through
 * that service, the LandaNex.Core.dll.setting file in the installation folder,
 * ConnectionSettingCOMAdapter and ProxySettingReader. A test that writes first takes the current
 * settings and writes them back in finally, because the file stays between tests. The last test
 * goes through the legacy core adapter, whose settings can only be read.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Settings;
using Xunit;
using ComApp = TelnoVik.GARLENOR.LandaNex.Integration.COM.LandaNexApp;
using ComConnectionConfigurationService = TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IConnectionConfigurationService;

namespace LandaNex.Integration.Tests
{
    /// <summary>The connection and proxy settings, through the service and through the legacy adapters.</summary>
    public class ConnectionSettingsTests : IClassFixture<LandaNexAppTests.Installation>
    {
        public ConnectionSettingsTests(LandaNexAppTests.Installation installation)
        {
            this.installation = installation;
        }

        [Fact]
        public void SetConnectionSettingsSavesThemAndTheLegacyAdaptersReadThem()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            // The service is looked up by name and cast to the managed interface. The COM test
            // below casts the service of the same name to the COM interface.
            var service = (IConnectionConfigurationService)app.GetService("ConnectionConfigurationService");
            var original = service.GetConnectionSettings();
            try
            {
                // The mode is given in lower case and read back as "Own", so the service
                // normalizes its case. The proxy username carries a domain part before the
                // backslash.
                service.SetConnectionSettings(new ConnectionSettings
                    {
                        Timeout = original.Timeout + 1000, ProxySettingMode = "own", ProxyAddress = "127.0.0.1", ProxyPort = 3128,
                        ProxyUsername = @"office\clerk", ProxyPassword = "secret"
                    });
                var read = service.GetConnectionSettings();
                Assert.Equal(("Own", "127.0.0.1", 3128, original.Timeout + 1000), (read.ProxySettingMode, read.ProxyAddress, read.ProxyPort, read.Timeout));
                // Finding the port in the settings file shows the save reached the disk.
                Assert.Contains("3128", File.ReadAllText(Path.Combine(installation.Folder, "settings", "Configuration", "LandaNex.Core.dll.setting")));

                var legacy = new ConnectionSettingCOMAdapter();
                Assert.Equal((ProxySetting.ProxySettingMode.Own, "127.0.0.1", 3128), (legacy.Proxy.Mode, legacy.Proxy.Address, legacy.Proxy.Port));
                Assert.Equal(original.Timeout + 1000, legacy.Advanced.Timeout);
                // Two adapters built after the save read the same saved settings, so they compare
                // as not critically different.
                Assert.False(legacy.IsDifferenceCritical(new ConnectionSettingCOMAdapter()));

                var reader = new ProxySettingReader();
                Assert.False(reader.IsBypassed("http://example.org/"));
                // The proxy is returned as address:port; the sample address is not bypassed.
                Assert.Equal("127.0.0.1:3128", reader.GetProxy("http://example.org/"));
                // The reader returns the user name without the office\ domain part, together with
                // the password.
                Assert.Equal(("clerk", "secret"), (reader.UserName, reader.Password));
            }
            finally
            {
                service.SetConnectionSettings(original);
                app.Shutdown();
            }
        }

        [Fact]
        public void TheTimeoutGoesThroughCOMBothWays()
        {
            // This test creates a new COM app object instead of using the managed singleton.
            var app = new ComApp();
            app.Initialize(ClientId, "1.0");
            var service = (ComConnectionConfigurationService)app.GetService("ConnectionConfigurationService");
            var settings = service.GetConnectionSettings();
            // Only the timeout changes. The same settings object is set back to the original value
            // and saved again in finally.
            var original = settings.Timeout;
            try
            {
                // Before any change, the COM service's timeout matches the one the legacy adapter
                // reads.
                Assert.Equal(new ConnectionSettingCOMAdapter().Advanced.Timeout, original);
                settings.Timeout = original + 1000;
                service.SetConnectionSettings(settings);
                // The new value must appear as the text of a Timeout element in the settings file.
                Assert.Contains($"<Timeout>{original + 1000}</Timeout>", File.ReadAllText(Path.Combine(installation.Folder, "settings", "Configuration", "LandaNex.Core.dll.setting")));
            }
            finally
            {
                settings.Timeout = original;
                service.SetConnectionSettings(settings);
                app.Shutdown();
            }
        }

        [Fact]
        public void ABadProxyModeOrAddressFails()
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize(ClientId, "1.0");
            try
            {
                var service = (IConnectionConfigurationService)app.GetService("ConnectionConfigurationService");
                var settings = service.GetConnectionSettings();
                // An unsupported mode name makes SetConnectionSettings throw
                // IntegrationApplicationException whose InnerException is an ArgumentException.
                settings.ProxySettingMode = "Pac";
                Assert.IsType<ArgumentException>(Assert.Throws<IntegrationApplicationException>(() => service.SetConnectionSettings(settings)).InnerException);
                // A host name with no scheme is not an absolute URI, and GetProxy fails with
                // UriFormatException.
                Assert.Throws<UriFormatException>(() => new ProxySettingReader().GetProxy("example.org"));
            }
            finally
            {
                app.Shutdown();
            }
        }

        [Fact]
        public void TheLegacyCoresConnectionSettingsAreReadOnly()
        {
            var legacyCore = new LandaNexCoreCOMAdapter();
            // CoreSetting cannot be read until Initialize.
            Assert.Throws<CoreInitializationException>(() => legacyCore.CoreSetting);
            legacyCore.Initialize(ClientId, "1.0");
            var connectionSettings = legacyCore.CoreSetting.ConnectionSettings;
            // The test expects the timeout read through the legacy core to be 120000.
            Assert.Equal(120000, connectionSettings.ConnectionTimeout);
            // The system's proxy for a sample address, empty where none is set (the mode as shipped reads the system's).
            Assert.NotNull(connectionSettings.ProxyAddress);
            // Assigning the timeout throws, so the settings cannot be changed through this path.
            Assert.Throws<Exception>(() => connectionSettings.ConnectionTimeout = 1000);
        }

        private const string ClientId = "LandaNex.Integration.Tests";
        private readonly LandaNexAppTests.Installation installation;
    }
}
