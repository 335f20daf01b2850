/*
 * Dual COM interface for the subject that certificates and signatures reference, giving read-only
 * access to its identifier, its type and a user-facing type string.
 */
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects
{
	// Интерфейс-оболочка для объекта класса Subject
	[Guid("F6AF74BC-EF52-425a-B8F3-1AAE7A3F40CF")]
	[OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface _Subject
	{
		[DispId(1)]
		string SubjectId
		{
			get;
		}

		[DispId(2)]
		string SubjectType
		{
			get;
		}

		[DispId(3)]
		string UserType
		{
			get;
		}
	}
}
