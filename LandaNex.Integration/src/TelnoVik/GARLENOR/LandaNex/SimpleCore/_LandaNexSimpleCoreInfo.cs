/*
 * Dual COM interface with a fixed GUID that reports the core's version as a read-only string.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("25834E14-76D8-3F7A-BD86-94DFBA2C551F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _LandaNexSimpleCoreInfo
    {
        String Version { get; }
    }
}
