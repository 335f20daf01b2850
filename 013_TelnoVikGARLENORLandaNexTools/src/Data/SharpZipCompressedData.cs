using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    /// <summary>
    /// Each GetStream call wraps a new inner stream in a Zip compressing stream.
    /// </summary>
    public class SharpZipCompressedData : IData
    {
        public SharpZipCompressedData(IData data)
        {
            this.data = data;
        }

        public Stream GetStream()
        {
            return new ZipCompressingStream(data.GetStream());
        }

        public bool IsAvailable { get { return data.IsAvailable; } }

        private readonly IData data;
    }
}
