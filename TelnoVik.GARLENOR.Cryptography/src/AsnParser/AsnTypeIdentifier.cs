/*
 * Reads and writes the identifier octets of an element: two class bits, a primitive/constructed
 * bit and the tag number. Numbers up to 30 sit in the low five bits of the first byte; the value
 * 31 there means the number follows in base-128 bytes, the top bit of each marking that another
 * byte follows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    /// <summary>
    /// Member order gives the values 0 to 3, matching the two top bits of the first identifier
    /// byte.
    /// </summary>
    internal enum AsnTypeClass
    {
        Universal,
        Application,
        ContextSpecific,
        Private,
    }

    internal class AsnTypeIdentifier : AsnBlock
    {
        private readonly AsnTypeClass typeClass;
        private readonly bool primitive;
        private readonly int number;

        public AsnTypeIdentifier([NotNull] AsnTypeClass typeClass, bool primitive, int number)
        {
            this.typeClass = typeClass;
            this.primitive = primitive;
            this.number = number;
        }

        public AsnTypeIdentifier([NotNull] Stream octets)
        {
            try
            {
                int firstByte = ReadByte(octets);
                typeClass = (AsnTypeClass)(firstByte >> 6);
                // Bit 0x20 set means constructed, e.g. 0x30 gives Universal, constructed, number
                // 16.
                primitive = (firstByte & 0x20) == 0;
                number = firstByte & 0x1f;
                if (number > 30) //0b11110
                {
                    var bits = new List<int>();
                    byte octet;
                    do
                    {
                        octet = ReadByte(octets);
                        // Seven value bits come from each byte, most significant first, e.g. 1F 81
                        // 00 gives bits 0000001 0000000, that is 128; checked arithmetic turns a
                        // too-large number into OverflowException.
                        for (int bitNumb = 6; bitNumb >= 0; bitNumb--)
                            bits.Add((octet & (1 << bitNumb)) == 0 ? 0 : 1);
                    } while ((octet & 0x80) != 0); // 0b1000.0000
                    number = 0;
                    for (int i = 0; i < bits.Count; i++)
                    {
                        number = checked(number * 2);
                        number = checked(number + bits[i]);
                    }
                }
            }
            catch (OverflowException e)
            {
                throw new AsnFormatException(e);
            }
            catch (EndOfStreamException e)
            {
                throw new AsnFormatException(e);
            }
        }

        [NotNull]
        public byte[] Serialize()
        {
            var firstOctet = (byte)(((byte)typeClass << 6) + (primitive ? 0 : 0x20));
            if (number < 31)
            {
                firstOctet = checked((byte)(firstOctet + (byte)number)); //+00011111
                return new[] {firstOctet};
            }
            var tagNumBytes = new List<byte>();
            // Splits the number into 7-bit groups, least significant first, each flagged with
            // 0x80; for 128 the groups are 80 and 81, the first becomes 00, 1F is appended, and
            // the reverse gives 1F 81 00.
            for (int i = number; i > 0; i /= 128)
                tagNumBytes.Add((byte)(i % 128 + 128)); //битовая маска 1000.0000
            tagNumBytes[0] -= 128;
            tagNumBytes.Add((byte)(firstOctet + 31)); //00011111
            byte[] bytes = tagNumBytes.ToArray();
            Array.Reverse(bytes);
            return bytes;
        }

        [NotNull]
        public override string ToString()
        {
            return string.Format("number=({0}) class=({1})", Number, Class);
        }

        public AsnTypeClass Class {get { return typeClass; }}
        public int Number {get { return number; }}
        public bool Primitive {get { return primitive; }}
    }
}
