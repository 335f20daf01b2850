/*
 * Takes non-null XML data and returns a patched, non-null IDataWithSize.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
	public interface IXmlContentEncodingPatcher
	{
		[NotNull]
		IDataWithSize Patch([NotNull] IDataWithSize data);
	}
}
