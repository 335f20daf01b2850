/*
 * Tries to detect the Encoding of XML bytes; a null input and a null result are both allowed.
 */
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
	public interface IXmlContentEncodingDetector
	{
		[CanBeNull]
		Encoding TryDetect([CanBeNull] byte[] content);
	}
}
