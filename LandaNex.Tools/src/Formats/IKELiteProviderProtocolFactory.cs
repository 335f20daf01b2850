/*
 * Builds a non-null LandaNexProviderProtocol from content given either as a Stream or as a byte
 * array.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IKELiteProviderProtocolFactory
	{
		[NotNull]
		LandaNexProviderProtocol Create([NotNull]System.IO.Stream content);

		[NotNull]
		LandaNexProviderProtocol Create([NotNull]byte[] content);
	}
}
