/*
 * Runs a format 3 package through the whole pipeline both ways, with FakeCrypto as every crypto
 * service. One way compresses, encrypts and serializes it to a .tar stream; the other
 * deserializes, decrypts and decompresses it. The test checks that routing subjects, document
 * flags, content, XML data and signatures survive. A second test combines two serialized packages
 * into one group package and checks they read back in the order given.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

using TelnoVik.GARLENOR.Channel.Compression;

using TelnoVik.GARLENOR.Channel;

using Xunit;

namespace ChannelTests
{
	public class Format3Tests
	{
		private readonly FakeCrypto crypto = new FakeCrypto();
		private readonly Subject abonent = new Subject("abonent", "A-1");
		private readonly Subject provider = new Subject("operator", "OP");
		private readonly Subject taxOffice = new Subject("ifns", "7701");

		[Fact]
		public void PackageIsCompressedEncryptedSerializedAndReadBack()
		{
			var data = new XmlDocument();
			data.LoadXml("<data><inn>7701000000</inn></data>");
			Guid reportId = Guid.NewGuid(), receiptId = Guid.NewGuid(), dcId = Guid.NewGuid();
			// The third argument is read back as Open: false here, and true for the receipt. This
			// document carries XML data, content bytes and one sender signature.
			var report = new PackageDocument("report", reportId, false, data.DocumentElement, new MemoryStream(new byte[] {1, 2, 3}),
			                                 new[] {new PackageSignature(new byte[] {4, 5}, "sender", "abonent")}, "Xml", false, false);
			var receipt = new PackageDocument("receipt", receiptId, true, null, null, new PackageSignature[0], "Xml", false, false);
			// By the assertions below, the second subject comes back as the immediate recipient
			// and the fourth as the final recipient. The first and third are both the abonent, the
			// initial and immediate sender.
			var package = new Package(abonent, provider, abonent, taxOffice, "report", dcId, "sending", new[] {report, receipt}, "CryptoApi");

			// Compression runs before encryption, so reading undoes them in reverse: decrypt, then
			// decompress.
			Package prepared = EncryptionTransformer.Create_Format3(crypto).Encrypt(CompressionTransformer.Create_Format3().Compress(package));
			SerializedPackage serialized = new PackageSerializer_Format3(crypto, crypto).Serialize(prepared, 1);
			// The deserializer returns an array because a stream may hold a group; Single requires
			// exactly one package here.
			DeserializedPackage[] read = new PackageDeserializer_Format3(crypto, crypto).Deserialize(new MemoryStream(StreamConverter.ToArray(serialized.Content)));
			Package result = CompressionTransformer.Create_Format3().Decompress(DecryptionTransformer.Create_Format3(crypto).Decrypt(read.Single().Package, crypto));

			Assert.EndsWith(".tar", serialized.Name);
			Assert.Equal(dcId, result.DCId);
			Assert.Equal("report", result.DCType);
			Assert.Equal("sending", result.TransactionType);
			Assert.Equal("CryptoApi", result.CryptographyType);
			Assert.Equal(new[] {"A-1", "7701", "A-1", "OP"}, new[] {result.InitialSender.Id, result.FinalRecipient.Id, result.ImmediateSender.Id, result.ImmediateRecipient.Id});
			PackageDocument resultReport = result.GetSingleDocument(reportId);
			// The content comes back as the original bytes once the xor is undone and the document
			// is decompressed.
			Assert.Equal(new byte[] {1, 2, 3}, resultReport.ContentBytes);
			Assert.Equal("7701000000", resultReport.Data.InnerText);
			Assert.False(resultReport.Open);
			PackageSignature signature = resultReport.GetSingleSignature("sender");
			Assert.Equal(new byte[] {4, 5}, signature.ContentBytes);
			Assert.Equal("abonent", signature.SubjectType);
			PackageDocument resultReceipt = result.GetSingleDocument("receipt");
			Assert.True(resultReceipt.Open);
			// The open receipt was built with no content and comes back with null content.
			Assert.Null(resultReceipt.Content);
		}

		[Fact]
		public void GroupPackageIsReadBackInOrder()
		{
			var serializer = new PackageSerializer_Format3(crypto, crypto);
			Guid firstId = Guid.NewGuid(), secondId = Guid.NewGuid();
			// These packages skip compression and encryption, so this test covers only
			// serializing, grouping and reading back.
			SerializedPackage first = serializer.Serialize(CreatePackage(firstId, 1));
			SerializedPackage second = serializer.Serialize(CreatePackage(secondId, 2));

			SerializedPackage group = PackageSerializer_Format3.SerializeGroupPackage(new[] {first, second});
			DeserializedPackage[] read = new PackageDeserializer_Format3(crypto, crypto).Deserialize(new MemoryStream(StreamConverter.ToArray(group.Content)));

			Assert.Equal(new[] {firstId, secondId}, read.Select(p => p.Package.DCId));
			// read[1] is the second package, whose single content byte is 2.
			Assert.Equal(new byte[] {2}, read[1].Package.GetSingleDocument("report").ContentBytes);
		}

		/// <summary>
		/// Builds a closed package with one report document whose content is just the given byte,
		/// with no XML data and no signatures.
		/// </summary>
		private Package CreatePackage(Guid dcId, byte content)
		{
			var document = new PackageDocument("report", Guid.NewGuid(), false, null, new MemoryStream(new[] {content}), new PackageSignature[0], "Xml", false, false);
			return new Package(abonent, provider, abonent, taxOffice, "report", dcId, "sending", new[] {document}, "CryptoApi");
		}
	}
}
