/*
 * Wraps a stream's whole content as an ASN.1 OCTET STRING and returns its DER bytes; reading
 * Length requires a seekable stream.
 */
using System.IO;
using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class Asn1Helper
    {
        public static byte[] EncodeAsOctetString(Stream octets)
        {
            var octetString = AsnOctetString.Create(octets, (int)octets.Length);
            return octetString.SerializeDer();
        }
    }
}
