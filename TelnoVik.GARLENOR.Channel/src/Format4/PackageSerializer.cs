/*
 * Writes a Package as a zip archive whose first entry is description.xml, followed by one entry
 * per document and per signature. The description lists each document, and right after it the
 * signatures that refer to its id. Signatures whose id matches no document are appended at the
 * end. Entries are named documentN.bin and signatureN.bin, with separate counters starting at 1 in
 * output order. Each XML element records its entry name in a filename attribute, which
 * PackageDeserializer uses to find the entry again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class PackageSerializer
	{
		public Stream Serialize(Package package)
		{
			if(package == null)
				throw new ArgumentNullException("package");

			var archiveEntries = new List<ArchiveEntry>();

			var xmlDocument = new XmlDocument();
			XmlElement rootXmlElement = XmlHelpers.CreateChildElement(xmlDocument, "package");
			rootXmlElement.SetAttribute("dcType", package.DCType);
			rootXmlElement.SetAttribute("dcId", package.DCId.ToString("B"));
			rootXmlElement.SetAttribute("transactionType", package.TransactionType);

			// Both counters start at 1 and are incremented after use, so the first entries are
			// document1.bin and signature1.bin.
			int lastDocumentProcessed = 1;
			int lastSignatureProcessed = 1;

			// Wraps each signature with a flag so it is written only once.
			var signingSignatures = new List<SerializingSignature>();
			foreach(PackageSignature packageSignature in package.GetSignatures())
				signingSignatures.Add(new SerializingSignature(packageSignature));

			foreach(PackageDocument packageDocument in package.GetDocuments())
			{
				XmlElement documentXmlElement = XmlHelpers.CreateChildElement(rootXmlElement, "document");
				SerializeDocument(packageDocument, documentXmlElement, archiveEntries, lastDocumentProcessed++);

				// Example: documents A and B, with signatures s1 for B, s2 for A and s3 for an
				// unknown id. These come out in the order document A, s2, document B, s1, then s3
				// from the loop below. They are stored as document1, signature1, document2,
				// signature2 and signature3.
				foreach(SerializingSignature serializingSignature in signingSignatures)
				{
					// If two documents share an id, the flag makes their signatures follow only
					// the first of them.
					if(serializingSignature.Serialized)
						continue;
					if(serializingSignature.PackageSignature.DocumentId == packageDocument.Id)
					{
						XmlElement signatureXmlElement = XmlHelpers.CreateChildElement(rootXmlElement, "signature");
						SerializeSignature(serializingSignature.PackageSignature, signatureXmlElement, archiveEntries, lastSignatureProcessed++);
						serializingSignature.Serialized = true;
					}
				}
			}

			// Writes the signatures left over, those whose DocumentId matched no document.
			foreach(SerializingSignature serializingSignature in signingSignatures)
			{
				if(serializingSignature.Serialized)
					continue;
				XmlElement signatureXmlElement = XmlHelpers.CreateChildElement(rootXmlElement, "signature");
				SerializeSignature(serializingSignature.PackageSignature, signatureXmlElement, archiveEntries, lastSignatureProcessed++);
				serializingSignature.Serialized = true;
			}


			var descriptionStream = new MemoryStream();
			xmlDocument.Save(descriptionStream);
			// Rewound so the archive reads the description from its start.
			descriptionStream.Seek(0, SeekOrigin.Begin);
			// Inserted at index 0 because the document and signature entries were collected first;
			// this puts description.xml first in the archive.
			archiveEntries.Insert(0, new ArchiveEntry("description.xml", descriptionStream));

			return new ZipArchivingStream(archiveEntries.ToArray());
		}

		private static void SerializeDocument(PackageDocument document, XmlElement xmlElement, ICollection<ArchiveEntry> archiveEntries, int index)
		{
			xmlElement.SetAttribute("id", document.Id.ToString("B"));
			xmlElement.SetAttribute("type", document.Type);
			xmlElement.SetAttribute("contentType", document.ContentType);
			// Enum names are lower-cased with the invariant culture; the deserializer parses them
			// ignoring case.
			xmlElement.SetAttribute("compression", document.CompressionType.ToString().ToLower(CultureInfo.InvariantCulture));
			xmlElement.SetAttribute("encryption", document.EncryptionType.ToString().ToLower(CultureInfo.InvariantCulture));
			string entryName = string.Format("document{0}.bin", index);
			xmlElement.SetAttribute("filename", entryName);
			// The document's content stream is passed on as is, not copied.
			archiveEntries.Add(new ArchiveEntry(entryName, document.Content));
		}

		private static void SerializeSignature(PackageSignature signature, XmlElement xmlElement, ICollection<ArchiveEntry> archiveEntries, int index)
		{
			xmlElement.SetAttribute("documentId", signature.DocumentId.ToString("B"));
			xmlElement.SetAttribute("type", signature.Type);
			xmlElement.SetAttribute("encryption", signature.EncryptionType.ToString().ToLower(CultureInfo.InvariantCulture));
			string entryName = string.Format("signature{0}.bin", index);
			xmlElement.SetAttribute("filename", entryName);
			// Signature bytes are wrapped in a MemoryStream over the same array.
			archiveEntries.Add(new ArchiveEntry(entryName, new MemoryStream(signature.ContentBytes)));
		}

		private class SerializingSignature
		{
			public SerializingSignature(PackageSignature packageSignature)
			{
				this.packageSignature = packageSignature;
				serialized = false;
			}

			public PackageSignature PackageSignature { get { return packageSignature; } }

			public bool Serialized
			{
				get { return serialized; }
				set { serialized = value; }
			}

			private readonly PackageSignature packageSignature;
			private bool serialized;
		}
	}
}
