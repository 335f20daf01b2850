/*
 * Universal SET (tag 17, constructed) whose DER output sorts its children. Each child is
 * serialized once into a SerializedItem, the list is ordered by tag class, then tag number, then
 * encoded bytes, and the sorted encodings are concatenated; the stored child order is left
 * unchanged.
 */
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnSet : AsnConstructedType
    {
        static AsnSet()
        {
            typeId = new AsnTypeIdentifier(AsnTypeClass.Universal, false, number);
        }

        public AsnSet([NotNull] Stream octets, int length)
            : base(octets, typeId, length)
        {
        }

        public AsnSet()
            : base(typeId)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnSet(octets, length);
        }

        [NotNull]
        public override string ToString()
        {
            return "SET";
        }

        #region Cute Ugly Hack

        private class SerializedItem
        {
            public readonly AsnType type;
            public readonly byte[] data;

            public SerializedItem([NotNull] AsnType type)
            {
                this.type = type;
                // The encoding is computed once here and used both for the byte comparison and for
                // the output.
                data = type.SerializeDer();
            }
        }

        private class Comparer : IComparer<SerializedItem>
        {
            public int Compare([NotNull] SerializedItem item1, [NotNull] SerializedItem item2)
            {
                // Class compares by enum order Universal, Application, ContextSpecific, Private,
                // which matches the two class bits of the tag byte.
                int result = item1.type.Id.Class.CompareTo(item2.type.Id.Class);
                if (result != 0)
                    return result;
                result = item1.type.Id.Number.CompareTo(item2.type.Id.Number);
                if (result != 0)
                    return result;
                // Ties in class and number fall back to comparing the full encodings with
                // Bytes.Compare.
                return Bytes.Compare(item1.data, item2.data);
            }
        }

        #endregion

        [NotNull]
        internal override byte[] SerializeContentDer()
        {
            var serialized = new List<SerializedItem>();
            foreach (AsnType asnType in Items)
                serialized.Add(new SerializedItem(asnType));
            serialized.Sort(new Comparer());
            var result = new List<byte>();
            for (int i = 0; i < serialized.Count; i++)
                result.AddRange(serialized[i].data);
            return result.ToArray();
        }

        public const int number = 17;
        private static readonly AsnTypeIdentifier typeId;
    }
}
