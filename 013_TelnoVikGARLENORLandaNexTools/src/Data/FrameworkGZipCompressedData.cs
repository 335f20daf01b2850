using System.IO;
using System.IO.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    /// <summary>
    /// Compresses lazily; each GetStream call wraps a new inner stream. Reading it yields nothing,
    /// because GZipStream in Compress mode can only be written.
    /// </summary>
    public class FrameworkGZipCompressedData : IData
    {
        public FrameworkGZipCompressedData(IData data)
        {
            this.data = data;
        }

        public Stream GetStream()
        {
            // leaveOpen is true, so disposing the GZip stream does not close the inner stream.
            return new GZipStream(data.GetStream(), CompressionMode.Compress, true);
        }

        public bool IsAvailable { get { return data.IsAvailable; } }

        private readonly IData data;
    }
}
