/*
 * Represents the ASN.1 universal end-of-contents element, tag number 0x00, as a primitive type,
 * and Create builds it only after checking that its length is zero.
 */
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnEndOfContentsType : AsnPrimitiveType
    {
        public const int number = 0x00;

        public AsnEndOfContentsType([NotNull] Stream octets, int length)
            : base(octets, new AsnTypeIdentifier(AsnTypeClass.Universal, true, number), length)
        {
        }

        public override string ToString()
        {
            return "end of contents octets";
        }

        public static AsnType Create(Stream octets, int length)
        {
            // End-of-contents never carries content, so a length of 3, for example, throws
            // AsnFormatException here.
            if(length != 0x00)
                throw new AsnFormatException(string.Format("Значение тэга 0x00, но длина {0}. Длина должна быть 0", length));
            return new AsnEndOfContentsType(octets, length);
        }
    }
}
