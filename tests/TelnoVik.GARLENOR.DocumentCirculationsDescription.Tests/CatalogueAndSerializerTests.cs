/*
 * Checks the DCTypes catalogue and the object serializers. Lookups by name return the same
 * registered instances as the static properties. DCObjectSerializer round-trips a Response with
 * its nested Request, and writes a DocumentType by its name so that reading it returns the
 * registered instance. A plain ObjectSerializer can write a System.Version but throws
 * ObjectTypeNotFoundException when reading it back.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.LandaNexNeedsUpdate;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;
using Xunit;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Tests
{
    public class CatalogueAndSerializerTests
    {
        [Fact]
        public void DCTypesFindsTheRegisteredTypeAndItsDocumentTypeByName()
        {
            var dcType = DCTypes.GetDCType("Report");

            // Assert.Same checks reference identity, so the lookup must not build a new DCType.
            Assert.Same(DCTypes.Report, dcType);
            Assert.Same(DCTypes.Report.DocumentTypes.Confirmation, dcType.GetDocumentType("confirmation"));
        }

        [Fact]
        public void ObjectSerializerRoundTripsAnObjectGraph()
        {
            var request = new Request("user", "machine", new Version(1, 2, 3), "client", new Version(4, 5), "Win32NT", new Version(10, 0), new Version(4, 8), "Crypto", new Version(5, 0));
            // DateTime equality compares ticks only, so the Utc kind set here is not itself
            // checked by the assertion below.
            var response = new Response(request, new Version(2, 0), new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc), true);
            var serializer = new DCObjectSerializer();

            // Deserialize without a type argument returns object, so the cast depends on the
            // stored data naming the Response type.
            var copy = (Response)serializer.Deserialize(serializer.Serialize(response));

            Assert.Equal(response.KEServiceVersion, copy.KEServiceVersion);
            Assert.Equal(response.CurrentUtcDateTime, copy.CurrentUtcDateTime);
            Assert.True(copy.LandaNexNeedsUpdate);
            Assert.Equal("machine", copy.Request.MachineId);
            Assert.Equal(new Version(1, 2, 3), copy.Request.LandaNexCoreVersion);
            Assert.Equal("Crypto", copy.Request.CryptoProviderName);
        }

        [Fact]
        public void DCObjectSerializerWritesDocumentTypesByNameAndReadsBackTheRegisteredInstance()
        {
            var serializer = new DCObjectSerializer();
            var documentType = DCTypes.Report.DocumentTypes.Protocol;

            var bytes = serializer.Serialize(documentType);

            Assert.Contains("<documentTypeName>" + documentType.Name + "</documentTypeName>", Encoding.UTF8.GetString(bytes));
            // Same shows the reader resolves the written name to the catalogue instance instead of
            // creating a new DocumentType.
            Assert.Same(documentType, serializer.Deserialize(bytes, typeof(DocumentType)));
        }

        [Fact]
        public void DeserializeRejectsTypesWithoutDeserializableAttribute()
        {
            var serializer = new ObjectSerializer();
            var bytes = serializer.Serialize(new Version(1, 0));

            Assert.Throws<ObjectTypeNotFoundException>(() => serializer.Deserialize(bytes));
        }
    }
}
