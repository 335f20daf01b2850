/*
 * Dual COM interface with a fixed GUID that converts a Guid to a String and a String back to a
 * Guid.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [Guid("CF05A987-4AFF-3824-9F3E-E292EEEFB337")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _GuidConverter
    {
        String GuidToString(Guid g);

        Guid StringToGuid(String s);
    }
}
