/*
 * Binds an ICrypt to one recipient certificate so callers can decrypt byte arrays without passing
 * the certificate each time; each call goes straight to ICrypt.Decrypt in memory.
 */
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class Decrypter : IDecrypter
    {
        public Decrypter(ICrypt crypt, Certificate recipientCertificate)
        {
            this.crypt = crypt;
            this.recipientCertificate = recipientCertificate;
        }

        public byte[] Decrypt(byte[] encryptedContent)
        {
            return crypt.Decrypt(encryptedContent, recipientCertificate);
        }

        private readonly ICrypt crypt;
        private readonly Certificate recipientCertificate;
    }
}
