/*
 * Reads a universal NULL (tag 5) through the primitive reader, so any content bytes given by the
 * length are read and kept, and always prints as "NULL" whatever they hold.
 */
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnNull : AsnPrimitiveType
    {
        public const int number = 5;

        public AsnNull([NotNull] Stream octets, int length)
            : base(octets, new AsnTypeIdentifier(AsnTypeClass.Universal, true, number), length)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnNull(octets, length);
        }

        [NotNull]
        public override string ToString()
        {
            return "NULL";
        }
    }
}
