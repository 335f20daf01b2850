/*
 * Base for ASN.1 parts read from a stream: each byte taken through ReadByte adds one to
 * OctetsCount, the total of octets consumed.
 */
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    internal abstract class AsnBlock
    {
        protected byte ReadByte(System.IO.Stream stream)
        {
            var value = Bytes.ReadByteChecked(stream);
            OctetsCount += 1;
            return value;
        }

        public int OctetsCount { get; private set; }
    }
}
