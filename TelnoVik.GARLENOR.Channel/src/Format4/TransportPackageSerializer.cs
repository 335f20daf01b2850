/*
 * Packs a transport package into a zip stream with three entries: an XML header holding the
 * sender, the recipient and the type, the encrypted content bytes, and the signature bytes. The
 * header is built as an XmlDocument, saved to memory and rewound, and the stream returned to the
 * caller has not been read yet.
 */
using System.Collections.Generic;
using System.Xml;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
    public class TransportPackageSerializer
    {
        public System.IO.Stream Serialize(TransportPackage transportPackage)
        {
            if(transportPackage == null)
                throw new System.ArgumentNullException("transportPackage");

            XmlDocument document = new XmlDocument();
            XmlElement root = XmlHelpers.CreateChildElement(document, "transportPackage");
            XmlHelpers.CreateChildElement(root, "from").InnerText = transportPackage.SenderId;
            XmlHelpers.CreateChildElement(root, "to").InnerText = transportPackage.RecipientId;
            XmlHelpers.CreateChildElement(root, "type").InnerText = transportPackage.Type;

            System.IO.MemoryStream headerStream = new System.IO.MemoryStream();
            document.Save(headerStream);
            // Save leaves the position at the end of the stream; rewinding lets the archive read
            // the header from its first byte.
            headerStream.Seek(0, System.IO.SeekOrigin.Begin);

            ZipArchivingStream result = new ZipArchivingStream(new List<ArchiveEntry>
                {
                    new ArchiveEntry("header.xml", headerStream),
                    new ArchiveEntry("content.bin", new System.IO.MemoryStream(transportPackage.EncryptedContent)),
                    new ArchiveEntry("signature.bin", new System.IO.MemoryStream(transportPackage.Signature)),
                }.ToArray());

            return result;
        }
    }
}
