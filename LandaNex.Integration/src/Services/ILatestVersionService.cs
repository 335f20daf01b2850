/*
 * Service with one call, which returns an IVersionDescriptor for the latest program version.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [ComVisible(false)]
    public interface ILatestVersionService : IService
    {
        IVersionDescriptor GetLatestVersion();

    }
}
