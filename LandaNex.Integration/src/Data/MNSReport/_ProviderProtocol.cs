using System;
using System.Collections;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса ProviderProtocol
	[Guid("7E10141B-2B16-40a9-9305-051A96990746")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _ProviderProtocol
	{
		/// <summary>
		/// This shares members 1-7 with the other document wrappers.
		/// </summary>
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
		/// CheckResult jumps to id 10, leaving 8 and 9 unused. It returns LandaNexCheckResult
		/// directly rather than a wrapper interface.
		/// </summary>
		[DispId(10)]
		LandaNexCheckResult CheckResult
		{
			get;
		}
	}
}
