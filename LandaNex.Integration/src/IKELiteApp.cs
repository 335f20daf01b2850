/*
 * Declares the managed application contract, hidden from COM. It covers the version, synchronous
 * or callback-based initialization with a client id and version, shutdown, the names of available
 * services, and lookup of a service by name, which may return null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [ComVisible(false)]
    public interface IKELiteApp
    {
        [NotNull]
        string ApplicationVersion { get; }

        void Initialize([NotNull] string clientId, [NotNull] string clientVersion);

        void InitializeAsync([NotNull] string clientId, [NotNull] string clientVersion,
                             object callback);

        void Shutdown();

        [NotNull]
        ICollection<string> GetAvailableServices();

        [CanBeNull]
        IService GetService([NotNull] string serviceName);
    }
}
