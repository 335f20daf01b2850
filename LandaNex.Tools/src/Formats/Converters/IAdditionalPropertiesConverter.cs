/*
 * Converts a non-null list of PropEntry items into a non-null LandaNexAdditionalProperties object.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.Formats;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IAdditionalPropertiesConverter
	{
		[NotNull]
		LandaNexAdditionalProperties Convert([NotNull] List<PropEntry> additionalProperties);
	}
}
