/*
 * Dual COM interface that groups read-only proxy and advanced settings, plus a method that
 * compares this setting with another connection setting.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("39089E94-2279-32B9-9389-A985B2253FA5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _ConnectionSetting
    {
        bool IsDifferenceCritical(_ConnectionSetting connectionSetting);

        _ProxySetting Proxy { get; }
        _AdvancedSetting Advanced { get; }
    }
}
