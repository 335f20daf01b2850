/*
 * Extracts a non-null list of integer GFV values from a non-null LandaNexSfrDocument.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface ISfrGfvExtractor
	{
		[NotNull]
		List<int> Extract([NotNull] LandaNexSfrDocument sfrDocument);
	}
}
