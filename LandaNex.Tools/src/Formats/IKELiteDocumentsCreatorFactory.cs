/*
 * Supplies a non-null IKELiteDocumentsCreator.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IKELiteDocumentsCreatorFactory
	{
		[NotNull]
		IKELiteDocumentsCreator Create();
	}
}
