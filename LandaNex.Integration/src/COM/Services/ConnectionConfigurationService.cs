/*
 * Declares the COM service that reads and replaces network connection settings, along with the
 * settings object it exchanges: a timeout and a proxy mode, address, port and credentials, all of
 * them readable and writable.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("FAAEB769-754C-429a-AC60-C719E0D541DB")]
    public interface IConnectionConfigurationService
    {
        /// <summary>
        /// Settings come back as an object and go in through SetConnectionSettings; whether edits
        /// to the returned object take effect without that call depends on the implementation.
        /// </summary>
        [NotNull]
        IConnectionSettings GetConnectionSettings();

        void SetConnectionSettings([NotNull] IConnectionSettings connectionSettings);

        [NotNull]
        string ServiceName { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4EEC467C-EB12-489d-A3EE-EF9C54962BCA")]
    public interface IConnectionSettings
    {
        int Timeout { get; set; }

        /// <summary>
        /// The mode is a free string, and the interface does not fix its accepted values.
        /// </summary>
        string ProxySettingMode { get; set; }

        string ProxyAddress { get; set; }

        int ProxyPort { get; set; }

        string ProxyUsername { get; set; }

        string ProxyPassword { get; set; }
    }
}
