/*
 * Checks that a file from a TemporaryDirectory can be written and read in code page 1251, and that
 * disposing the directory removes both the file and its directory.
 */
using TelnoVik.GARLENOR.Core;
using Xunit;

namespace TelnoVik.GARLENOR.Core.Tests
{
    public class TemporaryDirectoryTests
    {
        [Fact]
        public void FilesWrittenIntoATemporaryDirectoryGoAwayWithIt()
        {
            File file;
            using (var directory = TemporaryDirectory.CreateDefault())
            {
                file = directory.GetTemporaryFile();
                file.WriteString("данные", 1251);

                Assert.True(directory.Exists);
                Assert.Equal("данные", file.ReadString(1251));
                // The six Cyrillic letters take one byte each in code page 1251, so the length is
                // 6 rather than the 12 bytes UTF-8 would need.
                Assert.Equal(6, file.Length);
            }

            Assert.False(file.Exists);
            Assert.False(file.Directory.Exists);
        }
    }
}
