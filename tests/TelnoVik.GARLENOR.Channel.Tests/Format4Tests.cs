/*
 * Round-trips packages of the Format4 namespace through their serializers and deserializers and
 * checks that each asserted field comes back unchanged. A plain Package is written to bytes and
 * read again. A TransportPackage is built by wrapping a Package with one provider object,
 * serialized, deserialized, and then opened with that same provider. Finally, a zip archive made
 * by hand, holding a description.xml that breaks the schema, must fail during deserialization.
 * Every test copies the serialized form into a fresh MemoryStream, so the reader shares nothing
 * with the writer except those bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Schema;

using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.Channel.Format4;

using Xunit;

namespace ChannelTests
{
	public class Format4Tests
	{
		[Fact]
		public void PackageIsSerializedAndReadBack()
		{
			// Three distinct ids let the lookups below tell the documents apart by id as well as
			// by name.
			Guid dcId = Guid.NewGuid(), letterId = Guid.NewGuid(), attachmentId = Guid.NewGuid();
			var package = new Package("urn:dc:letter", dcId, "urn:transaction:letter");
			package.AddDocument(new PackageDocument(letterId, "letter", "Xml", CompressionType.None, EncryptionType.None, new MemoryStream(Encoding.UTF8.GetBytes("<letter/>"))));
			package.AddDocument(new PackageDocument(attachmentId, "attachment", "Binary", CompressionType.Gzip, EncryptionType.CryptoApi, new MemoryStream(new byte[] {1, 2, 3})));
			package.AddSignature(new PackageSignature(attachmentId, "sender", EncryptionType.CryptoApi, new byte[] {7}));
			package.AddSignature(new PackageSignature(letterId, "sender", EncryptionType.None, new byte[] {9, 8}));

			// The serializer output is copied to an array, so the deserializer reads an
			// independent stream.
			byte[] serialized = StreamConverter.ToArray(new PackageSerializer().Serialize(package));
			Package result = new PackageDeserializer().Deserialize(new MemoryStream(serialized));

			Assert.Equal("urn:dc:letter", result.DCType);
			Assert.Equal(dcId, result.DCId);
			Assert.Equal("urn:transaction:letter", result.TransactionType);
			Assert.Equal(2, result.GetDocuments().Count);
			// The letter is fetched by name and the attachment by id, which exercises both
			// GetSingleDocument overloads.
			PackageDocument letter = result.GetSingleDocument("letter");
			Assert.Equal(letterId, letter.Id);
			Assert.Equal("Xml", letter.ContentType);
			Assert.Equal("<letter/>", Encoding.UTF8.GetString(StreamConverter.ToArray(letter.Content)));
			PackageDocument attachment = result.GetSingleDocument(attachmentId);
			Assert.Equal(CompressionType.Gzip, attachment.CompressionType);
			Assert.Equal(EncryptionType.CryptoApi, attachment.EncryptionType);
			Assert.Equal(new byte[] {1, 2, 3}, StreamConverter.ToArray(attachment.Content));
			// Matching the letter's id and the sender role must return the two-byte signature, not
			// the one-byte signature of the attachment.
			Assert.Equal(new byte[] {9, 8}, result.GetSingleSignature(letterId, "sender").ContentBytes);
			PackageSignature attachmentSignature = result.GetSingleSignature(attachmentId, "sender");
			Assert.Equal(EncryptionType.CryptoApi, attachmentSignature.EncryptionType);
			Assert.Equal(new byte[] {7}, attachmentSignature.ContentBytes);
		}

		[Fact]
		public void TransportPackageIsSignedEncryptedAndReadBack()
		{
			var package = new Package("urn:dc:letter", Guid.NewGuid(), "urn:transaction:letter");
			package.AddDocument(new PackageDocument(Guid.NewGuid(), "letter", "Xml", CompressionType.None, EncryptionType.None, new MemoryStream(new byte[] {5})));
			// One FakeCrypto object fills both provider parameters when the transport package is
			// created and again when it is opened.
			var crypto = new FakeCrypto();

			TransportPackage transportPackage = TransportPackage.Create(package, "sender-1", "recipient-2", "letter", crypto, crypto);
			byte[] serialized = StreamConverter.ToArray(new TransportPackageSerializer().Serialize(transportPackage));
			TransportPackage result = new TransportPackageDeserializer().Deserialize(new MemoryStream(serialized));

			Assert.Equal("sender-1", result.SenderId);
			Assert.Equal("recipient-2", result.RecipientId);
			Assert.Equal("letter", result.Type);
			// The header fields above were read without any provider, while the inner package
			// needs the providers passed to GetPackage.
			Package resultPackage = result.GetPackage(crypto, crypto);
			Assert.Equal(package.DCId, resultPackage.DCId);
			Assert.Equal(new byte[] {5}, StreamConverter.ToArray(resultPackage.GetSingleDocument("letter").Content));
		}

		[Fact]
		public void DescriptionBreakingTheSchemaIsRejected()
		{
			// The description root carries only two attributes and no children, and the
			// deserializer must throw XmlSchemaValidationException instead of returning a package.
			var description = new MemoryStream(Encoding.UTF8.GetBytes("<package dcType=\"a\" transactionType=\"b\"/>"));
			// The archive is built directly with ZipArchivingStream rather than PackageSerializer,
			// so the test controls the exact description bytes the deserializer sees.
			byte[] archive = StreamConverter.ToArray(new ZipArchivingStream(new[] {new ArchiveEntry("description.xml", description)}));

			Assert.Throws<XmlSchemaValidationException>(() => new PackageDeserializer().Deserialize(new MemoryStream(archive)));
		}
	}
}
