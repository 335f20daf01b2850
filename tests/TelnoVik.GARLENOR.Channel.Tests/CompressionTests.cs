/*
 * Packs a 3000-byte document with each compression type through the Format4 serializer and
 * deserializer, and checks that it comes back unchanged. It also checks that a document encrypted
 * with FakeCrypto cannot be unpacked until it is decrypted.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;
using TelnoVik.GARLENOR.Channel.Format4;

using Xunit;

namespace ChannelTests
{
	public class CompressionTests
	{
		private static readonly byte[] content = new byte[3000];

		/// <summary>
		/// The seed makes the bytes the same on every run. Zeroing the first 1500 makes half the
		/// content compressible, so the archive can be shorter than the raw 3000 bytes despite the
		/// package overhead, which the length check needs.
		/// </summary>
		static CompressionTests()
		{
			new Random(1).NextBytes(content);
			Array.Clear(content, 0, 1500);
		}

		[Theory]
		[InlineData(CompressionType.Gzip)]
		[InlineData(CompressionType.Zip)]
		public void CompressedDocumentIsPackedAndUnpacked(CompressionType compressionType)
		{
			Guid id = Guid.NewGuid();
			PackageDocument document = PackageDocument.CreateCompressed(id, "report", "Xml", new MemoryStream(content), compressionType);
			var package = new Package("urn:dc:report", Guid.NewGuid(), "urn:transaction:report");
			package.AddDocument(document);

			byte[] archive = StreamConverter.ToArray(new PackageSerializer().Serialize(package));
			PackageDocument result = new PackageDeserializer().Deserialize(new MemoryStream(archive)).GetSingleDocument(id);

			Assert.Equal(compressionType, result.CompressionType);
			// Compares the whole serialized package with the raw content size; this holds only
			// because half the content is zeros.
			Assert.True(archive.Length < content.Length);
			Assert.Equal(content, StreamConverter.ToArray(result.GetDecompressedContent()));
		}

		[Fact]
		public void EncryptedDocumentIsDecryptedBeforeUnpacking()
		{
			var crypto = new FakeCrypto();
			PackageDocument document = PackageDocument.CreateCompressedAndEncrypted(Guid.NewGuid(), "report", "Xml", new MemoryStream(content), CompressionType.Gzip, EncryptionType.CryptoApi, crypto);

			// Without the decrypter the encrypted bytes cannot be decompressed, so this throws.
			Assert.Throws<DocumentIsEcryptedException>(() => document.GetDecompressedContent());
			// Given the crypto object, the xor is undone before decompression, which returns the
			// original bytes.
			Assert.Equal(content, StreamConverter.ToArray(document.GetDecryptedAndDecompressedContent(crypto)));
		}
	}
}
