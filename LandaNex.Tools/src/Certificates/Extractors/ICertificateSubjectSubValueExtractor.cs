/*
 * Reads one subject value, selected by OID, from an ICertificate; the result may be null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Extractors
{
    public interface ICertificateSubjectSubValueExtractor
    {
        [CanBeNull]
        string Extract([NotNull] ICertificate certificate, [NotNull] Oid valueOID);        
    }
}
