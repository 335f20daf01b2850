/*
 * Converts IDataWithSize to and from streams, XmlDocument, strings and byte arrays; the string
 * conversions take an explicit Encoding, so text round-trips only when the same encoding is passed
 * in both directions.
 */
using System.Text;
using System.Xml;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters
{
	public interface IDataWithSizeConverter
	{
		[NotNull]
		IDataWithSize GetFrom([NotNull] System.IO.Stream stream);

		[NotNull]
		IDataWithSize GetFrom([NotNull] XmlDocument xmlDocument);

		[NotNull]
		XmlDocument ToXmlDocument([NotNull] IDataWithSize data);

		[NotNull]
		string ToString([NotNull] IDataWithSize data, [NotNull] Encoding encoding);

		[NotNull]
		IDataWithSize ToDataWithSize([NotNull] string content, [NotNull] Encoding encoding);

		[NotNull]
		IDataWithSize ToDataWithSize([NotNull] byte[] content);
	}
}
