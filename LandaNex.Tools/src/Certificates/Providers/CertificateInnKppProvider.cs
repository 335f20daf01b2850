/*
 * Pairs a certificate's INN with a KPP when one can be found. The INN comes from the injected INN
 * provider, and the KPP is parsed out of the subject's unstructured-name attribute.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Providers
{
    public class CertificateInnKppProvider : ICertificateInnKppProvider
    {
        private readonly IInnKppParser innKppParser;
        private readonly ICertificateInnProvider certificateInnProvider;
        private readonly ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor;

        public CertificateInnKppProvider(
            [NotNull] IInnKppParser innKppParser,
            [NotNull] ICertificateInnProvider certificateInnProvider,
            [NotNull] ICertificateSubjectSubValueExtractor certificateSubjectSubValueExtractor)
        {
            this.innKppParser = innKppParser ?? throw new ArgumentNullException(nameof(innKppParser));
            this.certificateInnProvider = certificateInnProvider ?? throw new ArgumentNullException(nameof(certificateInnProvider));
            this.certificateSubjectSubValueExtractor = certificateSubjectSubValueExtractor ?? throw new ArgumentNullException(nameof(certificateSubjectSubValueExtractor));
        }

        public InnKpp GetOrDefault(ICertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            var inn = certificateInnProvider.GetOrDefault(certificate);
            // Without an INN there is nothing to pair, so null is returned rather than an empty
            // InnKpp.
            if (inn == null)
                return null;

            //просто ИНН физлица
            if (inn.Length == 12)
                return new InnKpp(inn);

            // Any INN whose length is not 12 (for example a 10-character one) reaches this point.
            // Only the Kpp of the parsed result is used; the INN stays the one from the provider.
            var innKpp = innKppParser.ParseFromUN(ExtractSubjectSubValue(certificate, KnownDnAttributes.UnstructuredName));

            //ИНН и КПП юрлица
            if (innKpp != null)
                return new InnKpp(inn, innKpp.Kpp);
            
            // When the unstructured name yields nothing, the INN is still returned, with no KPP.
            return new InnKpp(inn);
        }

        private string ExtractSubjectSubValue(ICertificate certificate, Oid oid)
        {
            return certificateSubjectSubValueExtractor.Extract(certificate, oid);
        }
    }
}
