/*
 * Dual COM interface for a certificate: raw bytes, serial number, owner name, a validity window
 * and the related _Subject.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
	[Guid("C90B77C4-BAA4-46fa-BB01-0C22EF6F866B")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Certificate
	{

		[DispId(1)]
		byte[] Content
		{
			get;
		}

		[DispId(2)]
		string SerialNumber
		{
			get;
		}

		[DispId(3)]
		string OwnerName
		{
			get;
		}

		/// <summary>
		/// ValidFrom and ValidTo bound the validity period as two plain DateTime values.
		/// </summary>
		[DispId(4)]
		DateTime ValidFrom
		{
			get;
		}

		[DispId(5)]
		DateTime ValidTo
		{
			get;
		}

		[DispId(6)]
		_Subject Subject
		{
			get;
		}

	}
}
