/*
 * Holds the policy OID that QualifiedCertificateDetector looks for in a certificate's policies
 * extension.
 */
using Org.BouncyCastle.Asn1;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    static internal class KnownDerObjectIdentifier
    {
        public static readonly DerObjectIdentifier ClassKs1 = new DerObjectIdentifier("1.2.643.100.113.1");
    }
}
