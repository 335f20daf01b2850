/*
 * Dual COM interface for proxy handling per destination URL: whether the proxy is bypassed, which
 * proxy applies and refreshing credentials. It then exposes the resulting user name and password.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    using Old.Interop;
    [Guid("164A1D76-F1E2-3ED9-ABE4-9019F9426239")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _ProxySettingReader
	{
		
        /// <summary>
        /// Bool marshaling returns these results as a four-byte Win32 BOOL rather than a
        /// VARIANT_BOOL.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Bool)]
        bool IsBypassed(string destinationUrl);

		[DispId(2)]
        string GetProxy(string destinationUrl);

		[DispId(3)]
		[return:MarshalAs(UnmanagedType.Bool)]
		bool UpdateProxyCredential(string destinationUrl);

		[DispId(4)]
		string UserName
		{
			get;
		}

		[DispId(5)]
		string Password
		{
			get;
		}
		
	}
}
