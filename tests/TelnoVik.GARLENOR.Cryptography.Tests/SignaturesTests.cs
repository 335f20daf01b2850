/*
 * Checks how an ICrypt splits a CMS signature with several signers into one signature per signer,
 * and how it joins separate signatures into one, using fixed files from TestData. The signer
 * certificates inside each result are read through Signature.GetCertificatesContents and compared
 * with the certificate files. A second Crypt from the Capicom namespace must do the same on Base64
 * text. A signature cut in half must be rejected with BadFormatException.
 */
using System;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.Cryptography.PKCS;
using Xunit;

namespace TelnoVik.GARLENOR.Cryptography.Tests
{
    public class SignaturesTests
    {
        private readonly ICrypt crypt = new Crypt(CryptParameters.CryptoProGost2012);

        [Fact]
        public void SplitsTwoSignerSignatureIntoOnePerSignerWithItsCertificate()
        {
            var parts = crypt.SplitSignatures(TestData.Read("sig12.p7s"));

            Assert.Equal(2, parts.Length);
            // Each part must carry exactly one certificate, since Single throws otherwise.
            var certificates = parts.Select(part => new Signature(part).GetCertificatesContents().Single()).ToArray();
            Assert.Contains(TestData.Read("c1.der"), certificates);
            Assert.Contains(TestData.Read("c2.der"), certificates);
        }

        [Fact]
        public void JoinedSignaturesSplitBackIntoTheOriginals()
        {
            var first = TestData.Read("sig1.p7s");
            var second = TestData.Read("sig2.p7s");

            var joined = crypt.JoinSignatures(first, second);

            // The joined signature lists the certificates in argument order, first signer then
            // second.
            Assert.Equal(new[] {TestData.Read("c1.der"), TestData.Read("c2.der")}, new Signature(joined).GetCertificatesContents());
            var parts = crypt.SplitSignatures(joined);
            Assert.Equal(2, parts.Length);
            // The split parts must equal the original files byte for byte, but their order is not
            // checked.
            Assert.Contains(first, parts);
            Assert.Contains(second, parts);
        }

        [Fact]
        public void CapicomJoinsAndSplitsBase64Signatures()
        {
            var capicom = new Capicom.Crypt();
            var first = Base64("sig1.p7s");
            var second = Base64("sig2.p7s");

            var parts = capicom.SplitSignatures(capicom.JoinSignatures(first, second));

            Assert.Equal(2, parts.Length);
            Assert.Contains(first, parts);
            Assert.Contains(second, parts);
        }

        [Fact]
        public void TruncatedSignatureIsBadFormat()
        {
            var signature = TestData.Read("sig1.p7s");

            Assert.Throws<BadFormatException>(() => crypt.SplitSignatures(signature.Take(signature.Length / 2).ToArray()));
        }

        private static byte[] Base64(string name)
        {
            // The Base64 text is turned into ASCII bytes, which is the form the Capicom join and
            // split take and return here.
            return Encoding.ASCII.GetBytes(Convert.ToBase64String(TestData.Read(name)));
        }
    }
}
