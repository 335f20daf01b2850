/*
 * Reads a universal OCTET STRING (tag 4) as raw bytes and prints its length and hex content, e.g.
 * content AB CD prints "OCTET STRING (length = 2) ABCD"; any data nested inside is not parsed.
 */
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnOctetString : AsnPrimitiveType
    {
        public const int number = 4;

        public AsnOctetString([NotNull] Stream octets, int length)
            : base(octets, new AsnTypeIdentifier(AsnTypeClass.Universal, true, number), length)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnOctetString(octets, length);
        }

        [NotNull]
        public override string ToString()
        {
            return string.Format("OCTET STRING {0}", GetOctetsDescription());
        }
    }
}
