/*
 * Dual COM interface giving access to the connection settings object. Its single property has no
 * DispId and returns the ConnectionSettingsProxy class rather than an interface.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
	[Guid("04B0C328-579F-489b-8B2C-E2FEE7D6FEFD")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _CoreSettingProxy
	{
		ConnectionSettingsProxy ConnectionSettings
		{
			get;
		}
	}
}
