/*
 * Declares two contracts at the ASN.1 level. One finds a subject sub-value by OID in an
 * Asn1.Certificate, and the other decides whether such a certificate is qualified.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate
{
    public interface ICertificateSubjectSubValueExtractor
    {
        string FindSubjectSubValue([NotNull] Asn1.Certificate certificate, [NotNull] Asn1.Oid oid);
    }

    public interface IQualifiedCertificateDetector
    {
        bool IsQualifiedCertificate(Asn1.Certificate certificate);
    }
}
