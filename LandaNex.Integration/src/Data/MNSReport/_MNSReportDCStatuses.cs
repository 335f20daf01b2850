/*
 * Dual COM interface holding a fixed set of status objects, one per named package stage from
 * unprocessed through checking, sending and protocol. COM clients can compare a package's status
 * against these objects.
 */
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса MNSReportDCStatuses
	[Guid("C6B4E5A2-D8A0-3847-8314-A34D7D77DFE2")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _MNSReportDCStatuses
	{
		[DispId(1)]
		_MNSReportDCStatus Unprocessed
		{
			get;
		}
		/// <summary>
		/// Dispatch id 2 is skipped, so ids run 1, then 3 through 10.
		/// </summary>
		[DispId(3)]
		_MNSReportDCStatus Checking
		{
			get;
		}
		[DispId(4)]
		_MNSReportDCStatus CheckedErrors
		{
			get;
		}
		[DispId(5)]
		_MNSReportDCStatus CheckedWarnings
		{
			get;
		}
		[DispId(6)]
		_MNSReportDCStatus CheckedOK
		{
			get;
		}
		[DispId(7)]
		_MNSReportDCStatus Sending
		{
			get;
		}
		[DispId(8)]
		_MNSReportDCStatus SendWithConfirmation
		{
			get;
		}
		[DispId(9)]
		_MNSReportDCStatus SendWithReceipt
		{
			get;
		}
		[DispId(10)]
		_MNSReportDCStatus Protocol
		{
			get;
		}
	}
}
