/*
 * Extracts a non-null list of LandaNexSfrDocumentSubsection items from string key-value pairs,
 * which must not be null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IKELiteSfrDocumentSubsectionsExtractor
	{
		[NotNull]
		List<LandaNexSfrDocumentSubsection> Extract([NotNull] List<KeyValuePair<string, string>> additionalProperties);
	}
}
