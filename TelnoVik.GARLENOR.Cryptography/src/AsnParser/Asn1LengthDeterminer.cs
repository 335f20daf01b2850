using System.IO;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    /// <summary>
    /// Предоставляет методы для вычисление длины первого asn.1 типа в потоке.
    /// </summary>
    public static class Asn1LengthDeterminer
    {
        public static int Determine(Stream stream)
        {
            var identifier = new AsnTypeIdentifier(stream);
            var length = new AsnLength(stream);
            // For the indefinite form -1 is returned and the size is not computed.
            if(length.Value == indefiniteLength)
                return indefiniteLength;
            // Total size of identifier, length octets and content; for example 1+1+5 is 7 for a
            // five-byte value.
            return identifier.OctetsCount + length.OctetsCount + length.Value;
        }

        private const int indefiniteLength = -1;
    }
}
