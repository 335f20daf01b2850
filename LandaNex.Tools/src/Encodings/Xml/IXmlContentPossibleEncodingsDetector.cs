/*
 * Returns candidate Encodings for XML bytes as a non-null array, which the signature still allows
 * to be empty.
 */
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
	public interface IXmlContentPossibleEncodingsDetector
	{
		[NotNull]
		Encoding[] Detect([NotNull] byte[] content);
	}
}
