/*
 * Dual COM interface for one package status, exposing only its user-facing text;
 * _MNSReportDC.GetStatus and _MNSReportDCStatuses return it.
 */
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса MNSReportDCStatus
	[Guid("EE6B76B4-AA0F-4765-A40F-0D1C764B8157")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _MNSReportDCStatus
	{
		[DispId(1)]
		string UserText
		{
			get;
		}
	}
}
