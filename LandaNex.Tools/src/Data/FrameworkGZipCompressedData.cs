using System.IO;
using System.IO.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    /// <summary>
    /// Compresses lazily; each GetStream call compresses a new inner stream into a new readable
    /// in-memory stream, because GZipStream in Compress mode can only be written.
    /// </summary>
    public class FrameworkGZipCompressedData : IData
    {
        public FrameworkGZipCompressedData(IData data)
        {
            this.data = data;
        }

        public Stream GetStream()
        {
            var output = new MemoryStream();
            using (var input = data.GetStream())
            // leaveOpen is true, so disposing the GZip stream does not close the output stream.
            using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
            {
                input.CopyTo(gzip);
            }
            output.Position = 0;
            return output;
        }

        public bool IsAvailable { get { return data.IsAvailable; } }

        private readonly IData data;
    }
}
