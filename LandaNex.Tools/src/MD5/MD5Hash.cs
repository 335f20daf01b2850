/*
 * Holds a 16-byte MD5 digest as two 64-bit integers so that digests compare and hash by value.
 * MD5HashProvider creates it from ComputeHash output.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.MD5
{
    public struct MD5Hash : IEquatable<MD5Hash>
    {
        public MD5Hash(byte[] hash)
        {
            // Only arrays of exactly 16 bytes are accepted. A null array fails at hash.Length with
            // a NullReferenceException, not with this ArgumentException.
            if (hash.Length != 16)
                throw new ArgumentException("Неверная длина массива с контрольной суммой.", "hash");
            // BitConverter reads in the machine's byte order: bytes 0–7 fill D1 and bytes 8–15
            // fill D2.
            D1 = BitConverter.ToInt64(hash, 0);
            D2 = BitConverter.ToInt64(hash, 8);
        }

        public bool Equals(MD5Hash obj)
        {
            return obj.D1 == D1 && obj.D2 == D2;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof (MD5Hash))
                return false;
            return Equals((MD5Hash) obj);
        }

        public override int GetHashCode()
        {
            return (D1.GetHashCode()*397) ^ D2.GetHashCode();
        }

        public static bool operator ==(MD5Hash left, MD5Hash right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MD5Hash left, MD5Hash right)
        {
            return !left.Equals(right);
        }

        public readonly long D1;
        public readonly long D2;
    }
}
