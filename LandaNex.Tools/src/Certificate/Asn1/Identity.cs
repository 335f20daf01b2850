/*
 * Wraps an X509Name in a DistinguishedName so the name can be read as OID/value pairs through Dn;
 * instances are created only inside this assembly.
 */
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.X509;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    public class Identity
    {
        internal Identity(X509Name bcName)
        {
            dn_ = new DistinguishedName(bcName);
        }

        public DistinguishedName Dn
        {
            get { return dn_; }
        }

        public override string ToString()
        {
            return dn_.ToString();
        }

        private readonly DistinguishedName dn_;
    }
}
