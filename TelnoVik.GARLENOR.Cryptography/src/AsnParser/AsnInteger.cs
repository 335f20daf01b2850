/*
 * Reads a universal INTEGER (tag 2) as raw content bytes and shows it as hex; the value is never
 * turned into a number, so leading zero bytes stay visible, e.g. content 00 FF prints as "Integer
 * 00FF".
 */
using System.IO;
using System.Linq;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnInteger : AsnPrimitiveType
    {
        public const int number = 2;

        public AsnInteger([NotNull] Stream octets, int length)
            : base(octets, new AsnTypeIdentifier(AsnTypeClass.Universal, true, number), length)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnInteger(octets, length);
        }

        [NotNull]
        public string GetValue()
        {
            // Each byte becomes two uppercase hex digits, in stored order.
            var bytes = new string[Content.Length];
            for (int i = 0; i < Content.Length; i++)
                bytes[i] = Content[i].ToString("X2");
            return string.Join("", bytes);
        }

        [NotNull]
        public override string ToString()
        {
            string octetsDescription = GetValue();
            return "Integer " + octetsDescription;
        }
    }
}
