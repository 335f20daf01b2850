/*
 * Bit flags: Default sets no bits, and IncludeMembers is bit 0, value 1.
 */
using System;

namespace TelnoVik.GARLENOR
{
	[Flags]
	public enum ImplicitUseFlags
	{
        Default = 0,
		IncludeMembers = 1 << 0,
	}
}
