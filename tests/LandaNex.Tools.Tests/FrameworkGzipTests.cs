using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class FrameworkGzipTests
    {
        /// <summary>
        /// Content is stored compressed by the gzip the settings name ("framework" here) and read back by either one.
        /// </summary>
        [Fact]
        public void CompressedContentIsReadBackByBothGzips()
        {
            var content = Enumerable.Range(0, 5000).Select(i => (byte)(i % 251)).ToArray();

            var compressed = new FrameworkGzip().Compress(new MemoryData(content)).ReadAllBytes();

            Assert.Equal(content, new FrameworkGzip().Decompress(new MemoryData(compressed)).ReadAllBytes());
            Assert.Equal(content, new SharpZipLibGzip().Decompress(new MemoryData(compressed)).ReadAllBytes());
        }
    }
}
