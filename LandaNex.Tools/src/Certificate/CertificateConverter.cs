/*
 * Converts between the framework's X509Certificate and the Cryptography.Certificate type by
 * passing the encoded certificate bytes in each direction, and throws ArgumentNullException on
 * null input.
 */
using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using TelnoVik.GARLENOR.Cryptography;
using asn1 = TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1;
using x509 = System.Security.Cryptography.X509Certificates;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate
{
    public class CertificateConverter
    {
        public Cryptography.Certificate ToCertificate(x509.X509Certificate source)
        {
            if(source == null) throw new ArgumentNullException("source");
            return new Cryptography.Certificate(source.GetRawCertData());
        }

        public x509.X509Certificate2 ToX509Certificate(Cryptography.Certificate source)
        {
            // ReferenceEquals checks for null without invoking any == overload that Certificate
            // may define.
            if(ReferenceEquals(null, source)) throw new ArgumentNullException("source");
            return new x509.X509Certificate2(source.Serialize());
        }
    }
}
