/*
 * Decodes and encodes the length field of an element. A first byte below 0x80 is the length
 * itself; otherwise its low seven bits count the big-endian length bytes that follow, and a count
 * of zero marks the indefinite form, stored as -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    internal class AsnLength : AsnBlock
    {
        public AsnLength([NotNull] Stream octets)
        {
            byte lengthByte = ReadByte(octets);
            if ((lengthByte & 0x80) == 0)
            {
                Value = lengthByte & 0x7f;
                return;
            }
            Value = -1; //бесконечность, значит длину надо высчитать позже
            int lengthBytesNumber = lengthByte & 0x7f;
            if (lengthBytesNumber != 0)
            {
                Value = 0;
                for (int i = 0; i < lengthBytesNumber; i++)
                {
                    // Multiplying by 256 before adding shifts in each byte big-endian, e.g. 82 01
                    // F4 gives 1*256+244 = 500; checked arithmetic turns an over-long length into
                    // OverflowException.
                    Value = checked(Value * 256);
                    Value = checked(Value + ReadByte(octets));
                }
            }
        }

        public AsnLength([NotNull] int length)
        {
            Value = length;
        }

        [NotNull]
        public int Value { get; private set; }

        [NotNull]
        public byte[] SerializeDer()
        {
            if (Value < 128) //значит хватает 7 битов значения, чтобы закодировать
            {
                return new[] {checked((byte)Value)};
            }
            var result = new List<byte>();
            // Collects bytes least significant first, then the count byte, and the reverse puts
            // the count first: 500 yields F4, 01, 82, reversed to 82 01 F4.
            for (int num = Value; num != 0; num /= 256)
                result.Add((byte)(num % 256));
            result.Add((byte)(128 + result.Count)); //битовая маска 1000.0000 и до 0111.1111 длина 
            byte[] bytes = result.ToArray();
            Array.Reverse(bytes);
            return bytes;
        }
    }
}
