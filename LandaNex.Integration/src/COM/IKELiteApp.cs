/*
 * Declares the COM-facing application entry point: initialize synchronously or with a callback,
 * shut down, list the available services and fetch one by name. Unlike the managed IKELiteApp, it
 * returns the service list as an ICollectionWrapper and a service as a plain object, which may be
 * null.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM
{
    [Guid("0C1BEE16-A662-4ce8-83A6-823DE021AB93")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IKELiteApp
    {
        void Initialize([NotNull] string clientId, [NotNull] string clientVersion);

        void InitializeAsync([NotNull] string clientId, [NotNull] string clientVersion,
                             object callback);

        void Shutdown();

        [NotNull]
        ICollectionWrapper GetAvailableServices();

        [CanBeNull]
        object GetService([NotNull] string serviceName);

        [NotNull]
        string ApplicationVersion { get; }
    }
}
