/*
 * Dual COM interface for a job, exposing its text through a method and its size as a 32-bit
 * integer.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tasks
{
    [Guid("3EECE6DF-5022-4dbc-A225-58361D241558")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _Job
    {
        String Text();

        Int32 GetSize();
    }
}
