/*
 * Reads the encoding named in an XML declaration from non-null bytes in the given encoding; the
 * result may be null.
 */
using System.Text;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml
{
	public interface IXmlDeclarationEncodingGetter
	{
		[CanBeNull]
		Encoding TryGet([NotNull] byte[] content, [NotNull] Encoding contentEncoding);
	}
}
