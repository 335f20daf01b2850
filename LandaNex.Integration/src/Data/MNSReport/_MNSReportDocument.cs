/*
 * Dual COM interface for a generic document in a report package, with the same members as the
 * report, protocol and confirmation wrappers.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса MNSReportDocument
	[Guid("891C6CE4-E10A-4b11-94BC-BC1C7A51A2D8")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _MNSReportDocument
	{
		[DispId(1)]
		string Text();

		[DispId(2)]
		string UserType();

		[DispId(3)]
		string PreviewText();

		[DispId(4)]
		_MNSReportDC MNSReportDC
		{
			get;
		}

		[DispId(5)]
		Guid Id
		{
			get;
		}

		[DispId(6)]
		byte[] Content
		{
			get;
		}

		/// <summary>
		/// Signatures uses dispatch id 8 here, while the sibling document interfaces put it at 7,
		/// and no member here has id 7.
		/// </summary>
		[DispId(8)]
		IEnumerable Signatures
		{
			get;
		}
	}
}
