/*
 * Dual COM interface for reading and writing connection settings: web service URL, name, password,
 * certificate name, timeout, proxy address and proxy credentials.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
	[Guid("B610A029-FDC5-4169-815C-E1A9142684DF")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _ConnectionSettingsProxy
	{
		[DispId(1)]
		string WebServiceUrl
		{
			// The BStr attributes on getter returns and setter parameters make COM pass every
			// string here as a length-prefixed BSTR, in both directions.
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(2)]
		string Name
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(3)]
		string Password
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(4)]
		string CertificateName
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// ConnectionTimeout is an int passed by value, so it needs no marshaling attribute.
		/// </summary>
		[DispId(5)]
		int ConnectionTimeout
		{
			get;
			set;
		}

		[DispId(6)]
		string ProxyAddress
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(7)]
		string ProxyUserName
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(8)]
		string ProxyUserPassword
		{
			[return:MarshalAs(UnmanagedType.BStr)]
			get;
			[param:MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
