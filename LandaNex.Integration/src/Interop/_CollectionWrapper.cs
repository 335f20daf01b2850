/*
 * Dual COM interface that lets COM clients walk a .NET collection. Assign sets the source, Reset
 * and MoveNext step through it, Current reads the item and Count gives the size.
 */
using System;
using System.Collections;
using LandaNex.Common.Tools;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [Guid("1F023318-74CD-3333-95F1-67775BEC622F")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _CollectionWrapper
	{

		[DispId(1)]
		void Assign(ICollection collection);

		[DispId(2)]
		void Reset();

		[DispId(3)]
		bool MoveNext();

		[DispId(4)]
		int Count
		{
			get;
		}

		[DispId(5)]
		object Current
		{
			get;
		}

	}
}
