/*
 * Parses a DER certificate with AsnTypeFactory, checks the indented text description for the
 * serial number and signature algorithm, and requires SerializeDer to return the input bytes
 * exactly.
 */
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography.AsnParser;
using Xunit;

namespace TelnoVik.GARLENOR.Cryptography.Tests
{
    public class AsnParserTests
    {
        [Fact]
        public void ParsesCertificateAndEncodesItBackUnchanged()
        {
            var der = TestData.Read("c1.der");

            var certificate = AsnTypeFactory.LoadType(new MemoryStream(der));

            var lines = certificate.GetDescription().Split('\n');
            // Certificate > TBSCertificate > serialNumber; Certificate > signatureAlgorithm > OID.
            Assert.Contains("|  |  Integer 03E9", lines);
            Assert.Contains("|  |  OID 1.2.840.10045.4.3.2", lines);
            Assert.Contains(lines, line => line.EndsWith("OID 2.5.4.3"));
            // Byte-for-byte equality shows that re-encoding keeps every tag and length as in the
            // file.
            Assert.Equal(der, certificate.SerializeDer());
        }
    }
}
