/*
 * Dual COM interface with a fixed GUID, exposing one integer timeout setting that can be read and
 * written.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("5A68F6C9-16EB-408d-8D07-74537D4A4259")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _AdvancedSetting
    {
        int Timeout { get; set; }
    }
}
