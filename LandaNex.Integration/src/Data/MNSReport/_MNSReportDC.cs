/*
 * Dual COM interface for a report package: its identifier, creation time and current status, plus
 * links to the report, provider protocol, confirmation and protocol documents. Each of those
 * documents points back here through its own MNSReportDC property.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса MNSReportDC
	[Guid("C208328C-3E56-45de-9322-379625B0951B")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _MNSReportDC
	{
		/// <summary>
		/// Status is obtained through a method call rather than a property, and comes back as a
		/// _MNSReportDCStatus object.
		/// </summary>
		[DispId(1)]
		_MNSReportDCStatus GetStatus();

		[DispId(2)]
		Guid Id
		{
			get;
		}

		[DispId(3)]
		DateTime CreateTime
		{
			get;
		}

		[DispId(4)]
		_Report Report
		{
			get;
		}

		[DispId(5)]
		_ProviderProtocol ProviderProtocol
		{
			get;
		}

		[DispId(6)]
		_Confirmation Confirmation
		{
			get;
		}

		[DispId(7)]
		_Protocol Protocol
		{
			get;
		}

	}
}
