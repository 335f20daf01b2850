/*
 * Dual COM interface for proxy settings. It holds a mode from ProxySetting.ProxySettingMode plus
 * an address, a port and credentials, all readable and writable through COM.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("4F632295-ED93-4d69-AEB7-455000B27182")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _ProxySetting
    {
        ProxySetting.ProxySettingMode Mode { get; set; }

        string Address { get; set; }
        int Port { get; set; }
        string Username { get; set; }
        string Password { get; set; }
    }
}
