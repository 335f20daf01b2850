/*
 * Static byte-array helpers that share no state: a running hash, concatenation, stream reads that
 * throw EndOfStreamException on short input, an ordering comparison, slicing, and wrapping an
 * array in a MemoryStream.
 */
using System;
using System.IO;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class Bytes
    {
        public static int GetHashCode(byte[] data)
        {
            var length = data.Length;
            var hash = length.GetHashCode();
            for(var i = 0; i < length; ++i)
                hash += data[i] + hash*29;
            return hash;
        }

        public static byte[] Join(params byte[][] datas)
        {
            var totalLength = 0;
            // The total is summed first so the result is allocated once; a null element throws.
            foreach(var data in datas)
            {
                totalLength += data.Length;
            }
            var result = new byte[totalLength];
            var pos = 0;
            foreach(var data in datas)
            {
                Array.Copy(data, 0, result, pos, data.Length);
                pos += data.Length;
            }
            return result;
        }

        public static byte ReadByteChecked(Stream stream)
        {
            var r = stream.ReadByte();
            // ReadByte returns -1 at end of stream, which becomes an exception instead of a byte.
            if(r < 0) throw new EndOfStreamException();
            return (byte)r;
        }

        public static byte[] ReadChecked(Stream bytes, int count)
        {
            // Seekable streams are length-checked before reading; every stream is then read until
            // count bytes arrive, as Read may return fewer bytes, and fails if the stream ends first.
            if(bytes.CanSeek && bytes.Length - bytes.Position < count)
                throw new EndOfStreamException();
            var result = new byte[count];
            var bytesRead = 0;
            while(bytesRead < count)
            {
                var n = bytes.Read(result, bytesRead, count - bytesRead);
                if(n <= 0)
                    throw new EndOfStreamException();
                bytesRead += n;
            }
            return result;
        }

        /// <summary>
        /// Compares byte by byte, and a shorter prefix sorts first; null sorts before any array.
        /// </summary>
        public static int Compare(byte[] d1, byte[] d2)
        {
            // Reference equality covers both arguments being null or the same array.
            if(d1 == d2) return 0;
            if(d1 == null) return -1;
            if(d2 == null) return 1;
            var d1Length = d1.Length;
            var d2Length = d2.Length;
            for(var i = 0; i < Math.Min(d1Length, d2Length); ++i)
            {
                var compareResult = d1[i].CompareTo(d2[i]);
                if(compareResult != 0)
                    return compareResult;
            }
            // With equal common prefixes the shorter array sorts first, so {1,2} against {1,2,0}
            // gives -1.
            return d1Length.CompareTo(d2Length);
        }

        public static byte[] Slice(byte[] content, int startIndex, int count)
        {
            var result = new byte[count];
            // Array.Copy throws if the range runs past content; a count of zero yields an empty
            // array.
            Array.Copy(content, startIndex, result, 0, count);
            return result;
        }

        public static Stream GetStream(params byte[] bytes)
        {
            // The stream wraps the given array, so writes through it change the caller's bytes.
            return new MemoryStream(bytes);
        }
    }
}
