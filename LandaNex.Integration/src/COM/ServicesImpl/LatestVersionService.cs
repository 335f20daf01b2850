/*
 * Gives COM callers the latest version reported by the core service and converts the core version
 * descriptor into its COM form on each call.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("3EFD8126-E5DC-4840-82CE-98C70D652AC2"), ClassInterface(ClassInterfaceType.None)]
    public class LatestVersionService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ILatestVersionService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.ILatestVersionService sourceService;

        private LatestVersionService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.ILatestVersionService sourceService)
        {
            this.sourceService = sourceService;
        }

        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.IVersionDescriptor GetLatestVersion()
        {
            // Nothing is cached: each call queries the core service again and wraps the result
            // with VersionDescriptor.Create.
            return COM.DescriptorsImpl.VersionDescriptor.Create(sourceService.GetLatestVersion());
        }

        #region Implementation of IService

        public string ServiceName
        {
            get { return sourceService.ServiceName; }
        }

        #endregion

        public static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ILatestVersionService Create([NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the given service is not the core latest
            // version service.
            return new LatestVersionService((TelnoVik.GARLENOR.LandaNex.Integration.Services.ILatestVersionService)sourceService);
        }
    }
}
