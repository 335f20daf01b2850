/*
 * Presents compressed data in its decompressed form. The constructor opens the source once to
 * learn the decompressed size, and each GetStream call opens the source again and wraps it in a
 * decompressing stream from DotNetZipCompression.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class DotNetZipDecompressedData : IDataWithSize
    {
        public DotNetZipDecompressedData(IData data)
        {
            this.data = data;
            using (var stream = data.GetStream())
                Size = new DotNetZipCompression().GetDecompressedSize(stream);
        }

        public Stream GetStream()
        {
            return new DotNetZipCompression().GetDecompressedStream(data.GetStream());
        }

        public long Size { get; private set; }
        /// <summary>
        /// Availability follows the underlying compressed data.
        /// </summary>
        public bool IsAvailable { get { return data.IsAvailable; } }
        private readonly IData data;
    }
}
