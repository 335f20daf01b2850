/*
 * Declares a dual COM interface marked OldCOMType that exposes an update URL and a status typed as
 * UpdateVersionInfo.VersionStatusType from the core namespace.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("5B8255F0-DEC0-4800-B74B-A395D9F2C555"), InterfaceType(ComInterfaceType.InterfaceIsDual), OldCOMType]
    public interface _UpdateVersionInfo
    {
        string UpdateUrl { get; }
        UpdateVersionInfo.VersionStatusType VersionStatus { get; }
    }
}
