/*
 * Binds an ICrypt to a recipient certificate array so callers encrypt byte arrays without passing
 * it. The array reference itself is stored, so later changes by the caller affect later Encrypt
 * calls.
 */
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class Encrypter : IEncrypter
    {
        public Encrypter(ICrypt crypt, Certificate[] recipientsCertificates)
        {
            this.crypt = crypt;
            this.recipientsCertificates = recipientsCertificates;
        }

        public byte[] Encrypt(byte[] content)
        {
            return crypt.Encrypt(content, recipientsCertificates);
        }

        private readonly ICrypt crypt;
        private readonly Certificate[] recipientsCertificates;
    }
}
