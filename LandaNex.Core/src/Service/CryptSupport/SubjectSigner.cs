/*
 * Signs content as a given subject with the first certificate found for that subject.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    public class SubjectSigner : SubjectCryptHelper, ISubjectSigner
    {
        public SubjectSigner(ICrypt crypt, [NotNull] ISubjectDetailsCacheService subjectDetailsCacheService)
            : base(subjectDetailsCacheService)
        {
            this.crypt = crypt;
        }

        public byte[] SignData(byte[] content, Subject signer)
        {
            var certificate = GetCertificates(signer).FirstOrDefault();
            // Fails early with a plain Exception that names the subject's type and id, instead of
            // handing a null certificate to the crypt.
            if (certificate == null)
                throw new Exception(string.Format("У субъекта ({0}, {1}) не найден ни один сертификат для подписания", signer.Type, signer.Id));
            return crypt.SignData(content, certificate);
        }

        private readonly ICrypt crypt;
    }
}
