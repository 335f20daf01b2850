/*
 * Supplies a non-null IFormatsDocumentSerializer.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IFormatsDocumentSerializerFactory
	{
		[NotNull]
		IFormatsDocumentSerializer Create();
	}
}
