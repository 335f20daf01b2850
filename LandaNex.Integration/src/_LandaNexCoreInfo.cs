/*
 * Declares a dual COM interface marked OldCOMType that reports two version strings, Version and
 * ApplicationVersion.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("EFFDF9EA-68C8-3233-993D-4658BC835948"), InterfaceType(ComInterfaceType.InterfaceIsDual), OldCOMType]
    public interface _LandaNexCoreInfo
    {
        string Version { get; }
        string ApplicationVersion { get; }
    }
}
