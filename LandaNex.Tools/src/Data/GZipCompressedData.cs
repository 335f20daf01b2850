/*
 * Presents data in gzip-compressed form, produced as it is read: each GetStream call opens the
 * source again and wraps it in a compressing stream.
 */
using System.IO;
using TelnoVik.GARLENOR.Channel.Compression;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class GZipCompressedData : IData
    {
        public GZipCompressedData(IData data)
        {
            this.data = data;
        }

        public Stream GetStream()
        {
            return new CompressingStream(data.GetStream());
        }

        public bool IsAvailable { get { return data.IsAvailable; } }
        private readonly IData data;

        /// <summary>
        /// Closes the wrapped source stream on dispose. The field is cleared in finally, so a
        /// second Dispose does not close the source again, and base cleanup always runs.
        /// </summary>
        private class CompressingStream : GzipCompressingStream
        {
            public CompressingStream(Stream inputStream)
                : base(inputStream)
            {
                this.inputStream = inputStream;
            }

            protected override void Dispose(bool disposing)
            {
                try
                {
                    if(disposing)
                    {
                        if(inputStream != null)
                            inputStream.Close();
                    }
                }
                finally
                {
                    inputStream = null;
                    base.Dispose(disposing);
                }
            }

            private Stream inputStream;
        }
    }
}
