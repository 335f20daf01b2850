/*
 * Maps an identifier to a two-level relative directory path, so the same GUID always gives the
 * same path and files spread over at most max × max folders.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System;
    using System.Globalization;
    using System.IO;

    public class DirectoryPathGenerator : IDirectoryPathGenerator
    {
        private readonly int max;

        public DirectoryPathGenerator(int max = 1000)
        {
            this.max = max;
        }

        public string Generate(Guid id)
        {
            var guidBytes = id.ToByteArray();
            // Takes the last four bytes of the GUID's byte array as two 2-byte pieces;
            // BitConverter reads each in the machine's byte order.
            var partOneBytes = GetSubArray(guidBytes, guidBytes.Length - 4, 2);
            var partTwoBytes = GetSubArray(guidBytes, guidBytes.Length - 2, 2);
            var partOneUshort = BitConverter.ToUInt16(partOneBytes, 0);
            var partTwoUshort = BitConverter.ToUInt16(partTwoBytes, 0);

            // Each piece is reduced modulo max, giving 0 to max-1; with the default 1000, a piece
            // of 54321 becomes 321.
            var partOne = partOneUshort % max;
            var partTwo = partTwoUshort % max;

            return Path.Combine(partOne.ToString(CultureInfo.InvariantCulture), partTwo.ToString(CultureInfo.InvariantCulture));
        }

        private static byte[] GetSubArray(byte[] byteArray, int fromIndex, int count)
        {
            var subArray = new byte[count];
            Array.Copy(byteArray, fromIndex, subArray, 0, count);
            return subArray;
        }
    }
}
