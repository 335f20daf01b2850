/*
 * Classifies a certificate from the length of its INN and the presence of OGRN values. With no
 * INN, the result is Unknown. A 10-character INN gives LegalEntity when a legal-entity OGRN is
 * present or the INN starts with the fixed prefix. A 12-character INN gives IndividualBusinessman
 * when an OGRNIP is present and Person otherwise. Every other case is Unknown.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors
{
    public class CertificateTypeDetector : ICertificateTypeDetector
    {
        public CertificateTypeDetector
            ([NotNull] ICertificateInnProvider certificateInnProvider,
             [NotNull] ICertificateOgrnProvider certificateOgrnProvider)
        {
            this.certificateInnProvider = certificateInnProvider ?? throw new ArgumentNullException("certificateInnProvider");
            this.certificateOgrnProvider = certificateOgrnProvider ?? throw new ArgumentNullException("certificateOgrnProvider");
        }

        public CertificateType Detect(ICertificate certificate)
        {
            if(certificate == null)
                throw new ArgumentNullException("certificate");
            string inn = certificateInnProvider.GetOrDefault(certificate);
            if(inn == null)
            {
                return CertificateType.Unknown;
            }
            // Both OGRN values are read before any length test, even though each length branch
            // uses only one of them.
            string ogrn = certificateOgrnProvider.GetForLegalEntityOrDefault(certificate);
            string ogrnIP = certificateOgrnProvider.GetForIndividualBusinessmanOrDefault(certificate);
            // A 10-character INN without an OGRN and without the prefix falls through to the
            // 12-character test, which fails, so the result is Unknown.
            if(inn.Length == 10)
            {
                if(!string.IsNullOrWhiteSpace(ogrn) || inn.StartsWith(foreignLegalEntityInnPrefix))
                {
                    return CertificateType.LegalEntity;
                }
            }
            if(inn.Length == 12)
            {
                // Example: the INN "123456789012" with a blank OGRNIP gives Person, and the same
                // INN with an OGRNIP gives IndividualBusinessman.
                if(string.IsNullOrWhiteSpace(ogrnIP))
                {
                    return CertificateType.Person;
                }
                return CertificateType.IndividualBusinessman;
            }
            return CertificateType.Unknown;
        }

        private readonly ICertificateInnProvider certificateInnProvider;
        private readonly ICertificateOgrnProvider certificateOgrnProvider;
        private const string foreignLegalEntityInnPrefix = "9909";
    }
}
