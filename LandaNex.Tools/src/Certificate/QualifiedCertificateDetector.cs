/*
 * Treats a certificate as qualified when its Certificate Policies extension lists the ClassKs1
 * policy OID. The extension value is decoded with BouncyCastle, and each inner sequence is
 * searched for that OID among its direct elements.
 */
using System;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using asn1 = TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate
{
    public class QualifiedCertificateDetector : IQualifiedCertificateDetector
    {
        public bool IsQualifiedCertificate(asn1.Certificate certificate)
        {
            if(certificate == null) throw new ArgumentNullException("certificate");
            var certPoliciesExtension = FindExtension(certificate, X509Extensions.CertificatePolicies);
            return CompoundExtensionContainsOid(certPoliciesExtension, KnownDerObjectIdentifier.ClassKs1);
        }

        private X509Extension FindExtension(Asn1.Certificate certificate, DerObjectIdentifier oid)
        {
            // Extensions is null for a certificate with no extensions, and the null-conditional
            // operator turns that into a null result.
            return certificate.Raw.TbsCertificate.Extensions?.GetExtension(oid);
        }

        private bool CompoundExtensionContainsOid(X509Extension extension, DerObjectIdentifier oid)
        {
            // No policies extension means the certificate is not qualified.
            if(extension == null)
                return false;
            // A value that does not decode to a DER sequence also gives false rather than an
            // exception.
            var container = X509Extension.ConvertValueToObject(extension) as DerSequence;
            return container != null && container.OfType<DerSequence>()
                                                 .Any(item => item.OfType<DerObjectIdentifier>().Contains(oid));
        }
    }
}
