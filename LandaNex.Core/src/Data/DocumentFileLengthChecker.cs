/*
 * Rejects document files whose size reaches the limit set by NumberExtensions.Gigabyte(2), taking
 * the size either from the file at a path or from the length of a byte array. Both cases go
 * through CheckMaxSize.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    using System;
    using System.IO;

    internal class DocumentFileLengthChecker
    {
        public static void Check(string path)
        {
            // Reads the length from the file on disk, so the file must already exist at path.
            var longLength = new TelnoVik.GARLENOR.Core.File(path).LongLength;

            CheckMaxSize(path, longLength);
        }

        public static void Check(string filePath, byte[] content)
        {
            CheckMaxSize(filePath, content.Length);
        }

        private static void CheckMaxSize(string path, long longLength)
        {
            // The test is strictly less than, so a file exactly at the limit is rejected too; the
            // message names the path and the limit formatted by FileSizeTransformer.
            if (longLength < maxSize)
                return;

            throw new ApplicationException(string.Format(@"Слишком большой размер файла ""{0}"". Размер файла не должен превышать {1}.", path, TelnoVik.GARLENOR.LandaNex.Tools.FileSizeTransformer.FileSizeToString(maxSize)));
        }

        private static readonly long maxSize = TelnoVik.GARLENOR.LandaNex.Tools.Extensions.NumberExtensions.Gigabyte(2);
    }
}
