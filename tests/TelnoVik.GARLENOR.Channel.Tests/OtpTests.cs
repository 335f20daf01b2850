/*
 * Round-trips a package through the Otp serializer and deserializer with a FakeCrypto provider,
 * then checks routing subjects, metadata, the document and its signature. The serializer takes the
 * provider, a CryptType, the channel side and a null last argument. Its Serialize call yields a
 * file name and a content stream. The deserializer gets the same provider and returns the package
 * together with the raw description bytes and their signature, which lets the test re-sign the
 * description and compare.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;

using TelnoVik.GARLENOR.Channel;

using Xunit;

namespace ChannelTests
{
	public class OtpTests
	{
		[Fact]
		public void PackageIsSerializedSignedAndReadBack()
		{
			var crypto = new FakeCrypto();
			var abonent = new Subject("страхователь", "087-001-000001");
			var fund = new Subject("органПФР", "087001");
			var system = new Subject("спецоператор", "OP");
			Guid dcId = Guid.NewGuid(), letterId = Guid.NewGuid();
			var letter = new PackageDocument("письмо", letterId, false, null, new MemoryStream(new byte[] {1, 2}),
			                                 new[] {new PackageSignature(new byte[] {3}, "подписьОтправителя")}, "text", false, false, "letter.txt");
			var package = new Package(system, null, abonent, fund, "ПисьмоСтрахователя", dcId, "письмо", new[] {letter}, "", null, new DateTime(2020, 1, 31, 14, 5, 0));

			// Serialize yields both a name and the content; the name is checked by prefix only,
			// since the test does not fix what follows the second underscore.
			SerializedPackage serialized = new PackageSerializer_Otp(crypto, new CryptType("CryptoPro"), ChannelSide.Provider, null).Serialize(package, 1);
			DeserializedPackage read = new PackageDeserializer_Otp(crypto).Deserialize(new MemoryStream(StreamConverter.ToArray(serialized.Content)));

			Assert.StartsWith("087-001-000001_087001_", serialized.Name);
			// Signing the read description bytes again must give the stored signature, which ties
			// that signature to exactly those bytes.
			Assert.Equal(crypto.SignData(read.PackageDescriptionBytes), read.PackageDescriptionSignatureBytes);
			Assert.Equal("ПисьмоСтрахователя", read.ExternalDCType);
			Package result = read.Package;
			Assert.Equal(dcId, result.DCId);
			Assert.Equal("письмо", result.TransactionType);
			Assert.Equal("1.2", result.FormatVersion);
			Assert.Equal(new DateTime(2020, 1, 31, 14, 5, 0), result.ServerTimestamp);
			// The initial sender and final recipient come from the third and fourth subject
			// arguments and the immediate sender from the first; the immediate recipient is still
			// expected to be the fund id, although the second argument is null.
			Assert.Equal(new[] {"087-001-000001", "087001", "OP", "087001"}, new[] {result.InitialSender.Id, result.FinalRecipient.Id, result.ImmediateSender.Id, result.ImmediateRecipient.Id});
			PackageDocument resultLetter = result.GetSingleDocument(letterId);
			Assert.Equal("text", resultLetter.ContentType);
			Assert.Equal("letter.txt", resultLetter.SourceFilename);
			Assert.Equal("подписьОтправителя", resultLetter.GetSingleSignature("подписьОтправителя").Role);
			Assert.Equal(new byte[] {3}, resultLetter.GetSingleSignature("подписьОтправителя").ContentBytes);
			Assert.Equal(new byte[] {1, 2}, resultLetter.ContentBytes);
			// The unpacked content is a forward-only stream, so once it is read only ContentBytes is left.
			Assert.Throws<ContentAlreadyReadException>(() => resultLetter.Content);
		}
	}
}
