/*
 * Dual COM interface for a signature, linking its certificate, the signed _MNSReportDocument, the
 * signer's _Subject and the raw signature bytes.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
	[Guid("14D006F1-6759-4da7-BD25-74C4F9F34CD7")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Signature
	{

		/// <summary>
		/// Dispatch ids are declared out of order (5, 1, 2, 6). In a dual interface, declaration
		/// order fixes the vtable for early-bound callers and DispIds serve late-bound ones, so
		/// neither may be reordered.
		/// </summary>
		[DispId(5)]
		_Certificate Certificate
		{
			get;
		}

		[DispId(1)]
		MNSReport._MNSReportDocument Document
		{
			get;
		}

		[DispId(2)]
		_Subject Subject
		{
			get;
		}

		[DispId(6)]
		byte[] Content
		{
			get;
		}

	}
}
