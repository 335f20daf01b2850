/*
 * Reads one attribute of a parsed certificate's subject by OID and returns the first matching
 * value, or null when the subject lacks it; null arguments throw ArgumentNullException.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate
{
    public class CertificateSubjectSubValueExtractor : ICertificateSubjectSubValueExtractor
    {
        public string FindSubjectSubValue(Asn1.Certificate certificate, Oid oid)
        {
            if(certificate == null) throw new ArgumentNullException("certificate");
            if(oid == null) throw new ArgumentNullException("oid");
            return certificate.Subject.Dn[oid];
        }
    }
}
