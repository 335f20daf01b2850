/*
 * Gzip compression contract over IData, with byte array overloads kept but marked obsolete, so
 * each call to them raises a compiler warning while still compiling.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Compression
{
	public interface IGzip
	{
		[NotNull]
		IData Compress([NotNull] IData data);

		[NotNull]
		IData Decompress([NotNull] IData data);

		[Obsolete("Use methods with IData")]
		[NotNull]
		byte[] Compress([NotNull] byte[] data);

		[Obsolete("Use methods with IData")]
		[NotNull]
		byte[] Decompress([NotNull] byte[] data);
	}
}
