/*
 * Dual COM interface for stepping through any .NET IEnumerable from COM. Assign supplies the
 * sequence, Reset and MoveNext advance through it and Current returns the item. Unlike the
 * collection wrapper, it offers no Count.
 */
using System;
using System.Collections;
using LandaNex.Common.Tools;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
	// Интерфейс-оболочка для объекта класса EnumerableWrapper
	[Guid("9B704DC2-E7EE-3C77-9930-256AEBD1099D")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _EnumerableWrapper
	{
		[DispId(1)]
		void Assign(IEnumerable enumerable);

		[DispId(2)]
		void Reset();

		[DispId(3)]
		bool MoveNext();

		[DispId(4)]
		object Current
		{
			get;
		}
	}
}
