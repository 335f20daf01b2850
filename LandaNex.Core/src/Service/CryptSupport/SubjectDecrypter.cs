/*
 * Decrypts content for a recipient subject using the first certificate found for it by the lookup
 * inherited from SubjectCryptHelper.
 */
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SubjectDecrypter : SubjectCryptHelper, ISubjectDecrypter
    {
        public SubjectDecrypter(ICrypt crypt, [NotNull]ISubjectDetailsCacheService subjectDetailsCacheService)
            : base(subjectDetailsCacheService)
        {
            this.crypt = crypt;
        }

        public byte[] Decrypt(byte[] encryptedContent, Subject recipient)
        {
            // When no certificate is found, null is passed on; whether that works depends on the
            // ICrypt in use.
            return crypt.Decrypt(encryptedContent, GetCertificates(recipient).FirstOrDefault());
        }

        private readonly ICrypt crypt;
    }
}
