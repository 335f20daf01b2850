/*
 * Dual COM interface for the report document of a package. Dispatch ids 1 through 7 repeat the
 * members shared by the other package documents. Ids 8 through 14 add report metadata: IdPol, form
 * name, the start and finish of the reporting period, full name, INN and KPP.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
	// Интерфейс-оболочка для объекта класса Report
	[Guid("DA8A5744-A7CE-4936-B1FF-3DC3A381FF80")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Report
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

        [DispId(8)]
        string IdPol
        {
            get;
        }

        [DispId(9)]
        string FormName
        {
            get;
        }

        /// <summary>
        /// The period bounds are plain DateTime values, not nullable, so a COM caller always
        /// receives a date for both ends.
        /// </summary>
        [DispId(10)]
        DateTime ReportingPeriodStart
        {
            get;
        }

        [DispId(11)]
        DateTime ReportingPeriodFinish
        {
            get;
        }

        [DispId(12)]
        String FullName
        {
            get;
        }

        /// <summary>
        /// INN and KPP are kept as strings, so any leading zeros pass through unchanged.
        /// </summary>
        [DispId(13)]
        String Inn
        {
            get;
        }

        [DispId(14)]
        String Kpp
        {
            get;
        }

	}
}
