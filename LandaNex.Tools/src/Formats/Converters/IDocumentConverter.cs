/*
 * Converts a K document into a T LandaNexDocument; T is covariant and K contravariant, so one
 * converter also fits wider or narrower reference types.
 */
using JetBrains.Annotations;

using TelnoVik.Formats;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface IDocumentConverter<out T, in K> where T : LandaNexDocument where K : IDocument
	{
		[NotNull]
		T ToLandaNexDocument(K document);
	}
}
