/*
 * Declares a dual COM interface marked OldCOMType with a fixed Guid, offering NeedConfiguration
 * and a Run method that takes a wait flag.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("938A6016-E698-300B-B04F-A969B65A6350"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _ConfiguratorManager
    {
        bool NeedConfiguration();
        void Run(bool wait);
    }
}
