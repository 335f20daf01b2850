using System.IO;
using System.IO.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    /// <summary>
    /// Each GetStream call opens a new decompressing wrapper; disposing it also closes the inner
    /// stream.
    /// </summary>
    public class FrameworkGZipDecompressedData : IData
    {
        public FrameworkGZipDecompressedData(IData data)
        {
            this.data = data;
        }

        public Stream GetStream()
        {
            return new GZipStream(data.GetStream(), CompressionMode.Decompress, false);
        }

        public bool IsAvailable { get { return data.IsAvailable; } }

        private readonly IData data;
    }
}
