/*
 * Universal SEQUENCE (tag 16, constructed) with lookups that separate context-specific children
 * from the rest. The shared identifier is built once in the static constructor and used by both
 * the reading and the empty constructors.
 */
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnSequence : AsnConstructedType
    {
        static AsnSequence()
        {
            typeId = new AsnTypeIdentifier(AsnTypeClass.Universal, false, number);
        }

        public AsnSequence([NotNull] Stream octets, int length)
            : base(octets, typeId, length)
        {
        }

        public AsnSequence()
            : base(typeId)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnSequence(octets, length);
        }

        [CanBeNull]
        public AsnConstructedType FindContextSpecificType(int numb)
        {
            // Returns the first context-specific child with that tag number; the cast throws if
            // that child is primitive.
            foreach (AsnType asnType in Items)
            {
                if (asnType.Id.Class == AsnTypeClass.ContextSpecific &&
                    asnType.Id.Number == numb)
                {
                    return (AsnConstructedType)asnType;
                }
            }
            return null;
        }

        [NotNull]
        public AsnType[] GetNonSpecificTypes()
        {
            var result = new List<AsnType>();
            // Keeps universal, application and private children, in their original order.
            foreach (AsnType asnType in Items)
                if (asnType.Id.Class != AsnTypeClass.ContextSpecific)
                    result.Add(asnType);
            return result.ToArray();
        }

        [NotNull]
        public override string ToString()
        {
            return "SEQUENCE";
        }

        public const int number = 16;
        private static readonly AsnTypeIdentifier typeId;
    }
}
