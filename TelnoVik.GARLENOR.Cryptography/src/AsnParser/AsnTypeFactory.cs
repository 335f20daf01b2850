/*
 * Parses one element from a stream: it reads the identifier and the length, then picks a reader.
 * Universal tags found in the table go to that type's Create method; other tags become a generic
 * primitive or constructed element by the identifier's form bit, and constructed readers call back
 * into LoadType for their children. Any exception during parsing is rethrown wrapped in
 * AsnFormatException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    internal delegate AsnType CreateTypeDelegate(Stream octets, int length);

    public class AsnTypeFactory
    {
        static AsnTypeFactory()
        {
            universalTypes = new Dictionary<int, CreateTypeDelegate>();
            universalTypes.Add(AsnInteger.number, AsnInteger.Create);
            universalTypes.Add(AsnNull.number, AsnNull.Create);
            universalTypes.Add(AsnOctetString.number, AsnOctetString.Create);
            universalTypes.Add(AsnOid.number, AsnOid.Create);
            universalTypes.Add(AsnSequence.number, AsnSequence.Create);
            universalTypes.Add(AsnSet.number, AsnSet.Create);
            // Tag 0 is end-of-contents, which ends indefinite-length constructed elements.
            universalTypes.Add(0, AsnEndOfContentsType.Create);
        }

        [CanBeNull]
        public static AsnType LoadType([NotNull] Stream octets)
        {
            try
            {
                var typeId = new AsnTypeIdentifier(octets);
                var length = new AsnLength(octets);
                if (typeId.Class == AsnTypeClass.Universal &&
                    universalTypes.ContainsKey(typeId.Number))
                {
                    CreateTypeDelegate createType = universalTypes[typeId.Number];
                    return createType(octets, length.Value);
                }
                // Universal tags missing from the table, e.g. tag 1, are also read here
                // generically.
                if (typeId.Primitive)
                    return new AsnPrimitiveType(octets, typeId, length.Value);
                return new AsnConstructedType(octets, typeId, length.Value);
            }
            catch (Exception e)
            {
                throw new AsnFormatException(e);
            }
        }

        private static readonly Dictionary<int, CreateTypeDelegate> universalTypes;
    }
}
