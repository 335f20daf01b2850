/*
 * Dual COM interface for a protocol document of a report package: text, user type and preview
 * strings, the owning package, identifier, raw content bytes and signatures, under dispatch ids 1
 * through 7.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса Protocol
	[Guid("F9973F74-68A9-4670-B8C8-5E573AE1C9FF")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Protocol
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

		[DispId(7)]
		IEnumerable Signatures
		{
			get;
		}
	}
}
