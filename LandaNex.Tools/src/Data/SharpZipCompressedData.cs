/*
 * Wraps an IData so that each GetStream call opens a fresh stream from the wrapped data and
 * returns a new compressing stream over it; IsAvailable passes straight through.
 */
using System.IO;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class SharpZipCompressedData : IData
    {
        public SharpZipCompressedData(IData data)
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
        /// Owns the source stream it wraps, as GZipCompressedData's stream does.
        /// </summary>
        private class CompressingStream : ZipCompressingStream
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
                    // The source is closed only on explicit disposal, and base.Dispose sits in the
                    // finally block so it runs even when closing the source throws.
                    if(disposing)
                        inputStream.Close();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            private readonly Stream inputStream;
        }
    }
}
