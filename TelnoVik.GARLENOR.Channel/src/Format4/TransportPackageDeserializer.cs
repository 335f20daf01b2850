/*
 * Reads a transport package archive with three named entries: header.xml for sender, recipient and
 * type, content.bin for the encrypted package, and signature.bin for the signature. ExtractHeader
 * can be used alone to get the header values without reading the content. Deserialize reads the
 * header and then reads both binary entries fully into byte arrays.
 */
using System;
using System.IO;
using System.Xml;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class TransportPackageDeserializer
	{
		public TransportPackageHeader ExtractHeader(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			var headerXmlDocument = new XmlDocument();
			// With no resolver, external resources referenced from the header XML are not fetched.
			headerXmlDocument.XmlResolver = null;
			headerXmlDocument.Load(new ZipUnarchivingStream(inputStream, "header.xml"));

			var rootNode = headerXmlDocument.DocumentElement;
			// Each value is the text of a child element named from, to and type directly under the
			// root.
			string senderId = rootNode.SelectSingleNode("from").InnerText;
			string recipientId = rootNode.SelectSingleNode("to").InnerText;
			string type = rootNode.SelectSingleNode("type").InnerText;

			return new TransportPackageHeader(senderId, recipientId, type);
		}

		public TransportPackage Deserialize(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			TransportPackageHeader transportPackageHeader = ExtractHeader(inputStream);
			Stream packageStreem = new ZipUnarchivingStream(inputStream, "content.bin");
			Stream signatureStream = new ZipUnarchivingStream(inputStream, "signature.bin");
			return
				new TransportPackage(
					transportPackageHeader.SenderId,
					transportPackageHeader.RecipientId,
					transportPackageHeader.Type,
					StreamConverter.ToArray(packageStreem),
					StreamConverter.ToArray(signatureStream));
		}
	}
}
