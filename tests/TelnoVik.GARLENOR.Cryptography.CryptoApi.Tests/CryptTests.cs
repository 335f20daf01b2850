/*
 * Exercises Crypt with GOST 2012 parameters against the certificate stores prepared by
 * Stores.Signer. It covers listing the personal certificates, attached and detached signatures,
 * and encryption, on byte arrays and on streams. Field initializers run in textual order, so
 * signer, whose setup points the store lookup at the test data, is created before crypt.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.Tests
{
    public class CryptTests
    {
        private readonly Certificate signer = Stores.Signer();
        private readonly Crypt crypt = new Crypt(CryptParameters.CryptoProGost2012) {SupressGui = true};
        private readonly byte[] content = Encoding.UTF8.GetBytes("Отчёт за квартал");

        [Fact]
        public void ListsTheCertificatesOfTheUsersPersonalStore()
        {
            // Single fails unless the store holds exactly one certificate, so an extra certificate
            // in the test data breaks this test.
            var certificate = Store.GetCurentUserPersonalCertificates().Single();

            Assert.Equal("Тест Подписант", certificate.Name);
            Assert.Equal("0102AB", certificate.SerialNumber);
            Assert.True(certificate.HasPrivateKey());
        }

        [Fact]
        public void AttachedSignatureVerifiesAndCarriesTheContent()
        {
            var signature = crypt.GetAttachedSignature(content, signer);

            // Verification returns the signers' certificates, and the single one must be the
            // signer's; the content comes back out of the attached signature itself.
            Assert.Equal(signer.SerialNumber, crypt.VerifyAttachedSignature(signature).Single().SerialNumber);
            Assert.Equal(content, crypt.GetMessageFromAttachedSign(signature));
        }

        [Fact]
        public void DetachedSignatureVerifiesOnlyForItsContent()
        {
            var signature = crypt.SignData(content, signer);

            Assert.Equal(signer.SerialNumber, crypt.VerifySignatures(content, signature).Single().SerialNumber);
            // The same detached signature checked against different content must throw
            // WrongSignaturesException rather than return an empty result.
            Assert.Throws<WrongSignaturesException>(() => crypt.VerifySignatures(Encoding.UTF8.GetBytes("Другой отчёт"), signature));
        }

        [Fact]
        public void EncryptedContentDecryptsWithTheRecipientsKeyFromTheStores()
        {
            // Encrypting to the signer's own certificate means the matching private key is in the
            // same store; Decrypt is given null as its second argument and still finds it.
            var encrypted = crypt.Encrypt(content, signer);

            Assert.NotEqual(content, encrypted);
            Assert.Equal(content, crypt.Decrypt(encrypted, null));
        }

        [Fact]
        public void StreamedDetachedSignatureVerifies()
        {
            var signature = new MemoryStream();
            crypt.SignData(new MemoryStream(content), signature, signer);

            Assert.Equal(signer.SerialNumber, crypt.VerifySignatures(new MemoryStream(content), signature).Single().SerialNumber);
        }

        [Fact]
        public void StreamedEncryptionDecrypts()
        {
            var encrypted = new MemoryStream();
            crypt.Encrypt(new MemoryStream(content), encrypted, signer);
            var decrypted = new MemoryStream();

            crypt.Decrypt(encrypted, decrypted, null);

            Assert.Equal(content, decrypted.ToArray());
        }
    }
}
