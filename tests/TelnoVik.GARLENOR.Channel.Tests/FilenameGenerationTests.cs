/*
 * Pins the names each filename generator produces, with its GuidCreator replaced by one fixed
 * GUID. It also checks that a transport package name generated for a recipient id is recognized
 * for that id and not for a shorter one.
 */
using System;

using TelnoVik.GARLENOR.Channel.FilenameGeneration;
using TelnoVik.GARLENOR.Channel.Format4;

using Xunit;

namespace ChannelTests
{
	public class FilenameGenerationTests
	{
		private static readonly Guid guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
		/// <summary>
		/// The same GUID in lower case, as 32 digits without dashes or braces, as the PFR, MNS and
		/// stats names use it; format 3 uses the braced upper-case form.
		/// </summary>
		private const string N = "0f8fad5bd9cb469fa16570867728950e";

		[Fact]
		public void GeneratorsNameASample()
		{
			var format3 = new Format3FilenameGenerator {GuidCreator = () => guid};
			Assert.Equal("{0F8FAD5B-D9CB-469F-A165-70867728950E}.xml", format3.CreatePackageDescriptionFilename());
			// Format 3 archive names use none of the four arguments, so nulls are passed.
			Assert.Equal("{0F8FAD5B-D9CB-469F-A165-70867728950E}.tar", format3.CreateArchiveFilename(null, null, null, null));

			var pfr = new PfrFilenameGenerator {GuidCreator = () => guid};
			Assert.Equal("packageDescription.xml", pfr.CreatePackageDescriptionFilename());
			Assert.Equal(N + ".bin", pfr.CreateDocumentFilename());
			// The last two arguments do not change the PFR name.
			Assert.Equal("A1_B2_" + N + ".zip", pfr.CreateArchiveFilename("A1", "B2", "any", "any"));

			var mns = new MnsFilenameGenerator {GuidCreator = () => guid};
			// The _3_2 suffix follows from the document and transaction type pair. Assert.Throws
			// needs the exact type, so an unknown pair must throw plain Exception.
			Assert.Equal("A1_B2_" + N + "_3_2.zip", mns.CreateArchiveFilename("A1", "B2", "ПисьмоНО", "подтверждение"));
			Assert.Throws<Exception>(() => mns.CreateArchiveFilename("A1", "B2", "ПисьмоНО", "рассылка"));

			var stats = new StatsFilenameGenerator {GuidCreator = () => guid};
			Assert.Equal("STAT_A1_B2_" + N + "_4_2.zip", stats.CreateArchiveFilename("A1", "B2", "отчетСтат", "квитанция"));
			// Stats names add a STAT_ prefix, and the numeric suffix changes with the pair: _4_2
			// here and _6_1 for certificate registration.
			Assert.Equal("STAT_A1_B2_" + N + "_6_1.zip", stats.CreateArchiveFilename("A1", "B2", "РегистрацияСертификатов", "регистрация"));

			string transportFilename = TransportPackageManager.GenerateFilename("7701_01");
			Assert.True(TransportPackageManager.IsTransportPackagesWithRecipientId(transportFilename, "7701_01"));
			// 7701 is a prefix of 7701_01 yet must not match, so recognition is not a plain prefix
			// test.
			Assert.False(TransportPackageManager.IsTransportPackagesWithRecipientId(transportFilename, "7701"));
		}
	}
}
