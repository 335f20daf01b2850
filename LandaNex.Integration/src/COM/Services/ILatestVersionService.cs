/*
 * Declares the COM service that returns a descriptor of the latest version, along with its service
 * name.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("66293188-B5B3-48A2-BFCF-7DA952A48A9C")]
    public interface ILatestVersionService
    {
        /// <summary>
        /// Unlike ServiceName, the result carries no NotNull attribute, so callers should allow for
        /// null.
        /// </summary>
        IVersionDescriptor GetLatestVersion();

        [NotNull]
        string ServiceName { get; }
    }
}
