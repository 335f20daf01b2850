/*
 * Extracts a non-null list of LandaNexSfrDocumentSection items from non-null PropEntry additional
 * properties.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.Formats;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IKELiteSfrDocumentSectionExtractor
	{
		[NotNull]
		List<LandaNexSfrDocumentSection> ExtractFrom([NotNull] List<PropEntry> additionalProperties);
	}
}
