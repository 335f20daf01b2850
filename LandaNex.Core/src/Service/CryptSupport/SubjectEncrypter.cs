/*
 * Encrypts content for several recipient subjects in one call by gathering every certificate of
 * every recipient into one array.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SubjectEncrypter : SubjectCryptHelper, ISubjectEncrypter
    {
        public SubjectEncrypter(ICrypt crypt, [NotNull]ISubjectDetailsCacheService subjectDetailsCacheService)
            : base(subjectDetailsCacheService)
        {
            this.crypt = crypt;
        }

        public byte[] Encrypt(byte[] content, params Subject[] recipients)
        {
            var certificates = new List<Certificate>();
            // Duplicates are kept, so a subject listed twice adds its certificates twice. With no
            // recipients, an empty array is passed.
            foreach (var recipient in recipients)
                certificates.AddRange(GetCertificates(recipient));
            return crypt.Encrypt(content, certificates.ToArray());
        }

        private readonly ICrypt crypt;
    }
}
