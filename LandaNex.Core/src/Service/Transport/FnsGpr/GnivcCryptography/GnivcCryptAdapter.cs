/*
 * Exposes a Crypt instance through the ICrypt interface. It adds a user certificate that is passed
 * along on encryption and decryption, and a certificate-store lookup used for decryption.
 * Encryption accepts exactly one recipient, and decryption picks the certificate named inside the
 * encrypted data. Signing, signature verification, and certificate selection or display pass
 * straight through. The joining, splitting and attached-signature members all throw
 * NotSupportedException.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.Gnivc;
using TelnoVik.GARLENOR.LandaNex.Tools;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public class GnivcCryptAdapter : ICrypt
    {
        private readonly Crypt crypt;
        private readonly ICertificatesStoresManager certificatesStoresManager;
        private readonly Certificate userCertificate;

        /// <summary>
        /// Leaves the user certificate null and gets a default CertificatesStoresManager through
        /// the two-argument constructor.
        /// </summary>
        public GnivcCryptAdapter(Crypt crypt)
            : this(crypt, null)
        {
        }

        /// <summary>
        /// Creates a new CertificatesStoresManager for each adapter built this way.
        /// </summary>
        public GnivcCryptAdapter([NotNull] Crypt crypt, Certificate userCertificate)
            : this(crypt, new CertificatesStoresManager(), userCertificate)
        {
        }

        public GnivcCryptAdapter([NotNull] Crypt crypt, ICertificatesStoresManager certificatesStoresManager, Certificate userCertificate)
        {
            this.crypt = crypt;
            this.userCertificate = userCertificate;
            this.certificatesStoresManager = certificatesStoresManager;
        }

        #region ICrypt Members

        [NotNull]
        public byte[] Encrypt([NotNull] byte[] content, [NotNull] params Certificate[] recipientsCertificates)
        {
            // Zero or several recipients throw NotSupportedException; the single recipient and the
            // adapter's user certificate, which may be null, are both passed to Crypt.Encrypt.
            if (recipientsCertificates.Length != 1)
            {
                throw new NotSupportedException();
            }
            var recipientsCertificate = recipientsCertificates[0];
            return crypt.Encrypt(content, recipientsCertificate, userCertificate);
        }

        [NotNull]
        public byte[] Decrypt([NotNull] byte[] encryptedContent, [NotNull] Certificate recipientCertificate)
        {
            var encryptedDataDescriptor = new EncryptedDataDescriptor();
            var recipientCertificateHash = encryptedDataDescriptor.GetRecipientCertificateHash(encryptedContent);
            // The hash read from the encrypted data decides the key. The passed certificate is
            // used only when its hash matches byte for byte; otherwise the certificate stores are
            // searched. So a caller may pass any certificate when the data names another one.
            var certificateForDecryption = EnumerableEqualityComparer.AreEqual(recipientCertificateHash, recipientCertificate.Hash)
                                               ? recipientCertificate
                                               : certificatesStoresManager.FindCertificateByHash(recipientCertificateHash);
            // A missing certificate throws before the try block, so this exception is not wrapped
            // a second time.
            if (certificateForDecryption == null)
                throw new DecryptionException("Не найден сертификат для расшифровки данных");
            try
            {
                return crypt.Decrypt(encryptedContent, certificateForDecryption, userCertificate);
            }
            catch (Exception e)
            {
                // Any failure inside Crypt.Decrypt becomes a DecryptionException with the original
                // as its inner exception, so callers catch a single type.
                throw new DecryptionException("Ошибка при дешифровании данных.", e);
            }
        }

        [NotNull]
        public Certificate[] VerifySignatures([NotNull] byte[] content, [NotNull] byte[] signatures)
        {
            // Crypt returns one signer certificate, which is wrapped here into a one-element
            // array.
            return new[] { crypt.VerifySignatures(content, signatures) };
        }

        public byte[] JoinSignatures(params byte[][] signatures)
        {
            throw new NotSupportedException();
        }

        public byte[][] SplitSignatures(byte[] signatures)
        {
            throw new NotSupportedException();
        }

        [CanBeNull]
        public Certificate SelectCertificate([CanBeNull] System.Windows.Forms.IWin32Window parentWindow, [NotNull] string description)
        {
            return crypt.SelectCertificate(parentWindow, description);
        }

        public bool ShowCertificate(System.Windows.Forms.IWin32Window parentWindow, string description, Certificate certificate)
        {
            return certificate.Display(parentWindow, description);
        }

        [NotNull]
        public byte[] SignData([NotNull] byte[] content, [NotNull] Certificate signerCertificate)
        {
            return crypt.SignData(content, signerCertificate);
        }

        public byte[] GetAttachedSignature(byte[] content, Certificate signerCertificate)
        {
            throw new NotSupportedException();
        }

        public Certificate[] VerifyAttachedSignature(byte[] content)
        {
            throw new NotSupportedException();
        }

        public byte[] GetMessageFromAttachedSign(byte[] content)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
