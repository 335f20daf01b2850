/*
 * Rebuilds a Package from a zip archive. The description.xml entry is validated against an
 * embedded schema and parsed, and its root attributes become the package header. Each document and
 * signature element names a further archive entry through its filename attribute. Document entries
 * are handed to PackageDocument as streams without being read here, while signature entries are
 * read fully into byte arrays at once. The schema settings are loaded once and shared by all
 * instances through a static field.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class PackageDeserializer
	{
		public Package Deserialize(Stream inputStream)
		{
			if(inputStream == null)
				throw new ArgumentNullException("inputStream");

			var descriptionStream = new ZipUnarchivingStream(inputStream, "description.xml");
			XmlDocument xmlDocument = LoadXmlDocument(descriptionStream);
			XmlElement root = xmlDocument.DocumentElement;
			// The Guid constructor accepts the braced form that the serializer writes.
			var result = new Package(root.GetAttribute("dcType"), new Guid(root.GetAttribute("dcId")), root.GetAttribute("transactionType"));

			var xmlElements = root.SelectNodes("document");
			if(xmlElements != null)
				foreach(XmlElement xmlElement in xmlElements)
				{
					string entryName = xmlElement.GetAttribute("filename");
					var documentStream = new ZipUnarchivingStream(inputStream, entryName);
					var document = new PackageDocument(
						new Guid(xmlElement.GetAttribute("id")),
						xmlElement.GetAttribute("type"),
						xmlElement.GetAttribute("contentType"),
						(CompressionType)Enum.Parse(typeof(CompressionType), xmlElement.GetAttribute("compression"), true),
						(EncryptionType)Enum.Parse(typeof(EncryptionType), xmlElement.GetAttribute("encryption"), true),
						documentStream
						);
					result.AddDocument(document);
				}

			var nodeList = root.SelectNodes("signature");
			if(nodeList != null)
				foreach(XmlElement xmlElement in nodeList)
				{
					string entryName = xmlElement.GetAttribute("filename");
					var signatureStream = new ZipUnarchivingStream(inputStream, entryName);
					byte[] contentBytes = StreamConverter.ToArray(signatureStream);
					var signature = new PackageSignature(
						new Guid(xmlElement.GetAttribute("documentId")),
						xmlElement.GetAttribute("type"),
						(EncryptionType)Enum.Parse(typeof(EncryptionType), xmlElement.GetAttribute("encryption"), true),
						contentBytes
						);
					result.AddSignature(signature);
				}

			return result;
		}


		private XmlDocument LoadXmlDocument(Stream inputStream)
		{
			// Double-checked locking: the outer test skips the lock once settings exist, and the
			// inner test stops a thread that waited on the lock from loading the schema a second
			// time.
			if(cachedXmlReaderSettings == null)
			{
				lock(typeof(PackageDeserializer))
				{
					if(cachedXmlReaderSettings == null)
					{
						Type type = GetType();
						// This overload finds the resource named by the type's namespace followed
						// by "package.xsd".
						using(Stream schemaStream = type.Assembly.GetManifestResourceStream(type, "package.xsd"))
						{
							XmlSchema schema = XmlSchema.Read(schemaStream, null);
							var xmlReaderSettings = new XmlReaderSettings();
							xmlReaderSettings.Schemas.Add(schema);
							xmlReaderSettings.ValidationType = ValidationType.Schema;
							// Assigned only after the settings are complete, so a thread taking
							// the unlocked path never sees half-built settings.
							cachedXmlReaderSettings = xmlReaderSettings;
						}
					}
				}
			}

			// With schema validation on and no handler attached, a description that breaks the
			// schema makes Load throw.
			XmlReader xmlReader = XmlReader.Create(inputStream, cachedXmlReaderSettings);
			var xmlDocument = new XmlDocument();
			xmlDocument.Load(xmlReader);
			return xmlDocument;
		}

		private static XmlReaderSettings cachedXmlReaderSettings;
	}
}
