/*
 * COM-visible dual interface exposing a confirmation document of a report package: its text, user
 * type and preview strings, the owning package, identifier, raw content bytes, signatures and send
 * time, each under a fixed dispatch id.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса Confirmation
	[Guid("FC0C16FB-DE65-4323-82A9-E1A249B9D2E1")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Confirmation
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

		/// <summary>
		/// Only this document interface carries a send time; the report, protocol and generic
		/// document interfaces stop at signatures.
		/// </summary>
		[DispId(8)]
		DateTime SendTime
		{
			get;
		}

	}
}
