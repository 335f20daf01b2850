/*
 * Tests whether non-null XML byte content is in the given non-null Encoding.
 */
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
	public interface IXmlContentEncodingChecker
	{
		bool HasEncoding([NotNull] byte[] content, [NotNull] Encoding encoding);
	}
}
