/*
 * Creates an IXmlReaderWrapper over a byte array or IData in a given Encoding; the returned reader
 * is IDisposable, so the caller should dispose it.
 */
using System.Text;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml
{
	public interface IXmlReaderWrapperFactory
	{
		IXmlReaderWrapper Create([NotNull] byte[] data, [NotNull] Encoding encoding);

		IXmlReaderWrapper Create([NotNull] IData data, [NotNull] Encoding encoding);
	}
}
