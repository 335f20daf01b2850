/*
 * Reads a universal OBJECT IDENTIFIER (tag 6) and renders it in dotted form. Content bytes are
 * split into base-128 groups that end at a byte with the top bit clear, each group is decoded to
 * an integer, and the first integer is split into the first two arcs.
 */
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    [AsnUniversalType]
    internal class AsnOid : AsnPrimitiveType
    {
        public const int number = 6;

        public AsnOid([NotNull] Stream octets, int length)
            : base(octets, new AsnTypeIdentifier(AsnTypeClass.Universal, true, number), length)
        {
        }

        [NotNull]
        public static AsnType Create([NotNull] Stream octets, int length)
        {
            return new AsnOid(octets, length);
        }

        [NotNull]
        public override string ToString()
        {
            return "OID " + GetValue();
        }

        [NotNull]
        public string GetValue()
        {
            var values = new List<int>(GetSubIds());
            // Empty content yields no groups, so this index access throws.
            int firstId = values[0];
            values.RemoveAt(0);
            // The first group packs two arcs as 40*X+Y; values from 80 up belong to arc 2, e.g. 42
            // gives 1.2 and 100 gives 2.20.
            if (firstId >= 80)
            {
                values.Insert(0, 2);
                values.Insert(1, firstId - 80);
            }
            else
            {
                values.Insert(0, firstId / 40);
                values.Insert(1, firstId % 40);
            }
            var str = new List<string>();
            for (int i = 0; i < values.Count; i++)
                str.Add(values[i].ToString());
            return string.Join(".", str.ToArray());
        }

        private int[] GetSubIds()
        {
            byte[][] subIds = GetSubIdsContents();
            var result = new List<int>();
            for (int i = 0; i < subIds.Length; i++)
                result.Add(DecodeNumber(subIds[i]));
            return result.ToArray();
        }

        private byte[][] GetSubIdsContents()
        {
            var result = new List<byte[]>();
            var currentNumber = new List<byte>();
            for (int i = 0; i < Content.Length; i++)
            {
                byte currentByte = Content[i];
                currentNumber.Add(currentByte);
                // A clear top bit ends a group; trailing bytes that all have the top bit set form
                // no group and are dropped.
                if ((currentByte & 0x80) == 0)
                {
                    result.Add(currentNumber.ToArray());
                    currentNumber.Clear();
                }
            }
			return result.ToArray();
        }

        private static int DecodeNumber(byte[] encodedNumber)
        {
            var result = 0;
            for (int i = 0; i < encodedNumber.Length; i++)
            {
                // Seven bits per byte, most significant first: 86 48 gives 6*128+72 = 840; checked
                // arithmetic turns an oversized arc into OverflowException.
                result = checked(result * 128);
                result = checked(result + (encodedNumber[i] & 0x7f));
            }
            return result;
        }
    }
}
