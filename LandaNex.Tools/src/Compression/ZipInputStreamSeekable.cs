/*
 * Stream that forwards every call to a DotNetZip ZipInputStream. The one exception is a seek to
 * offset 0 from the beginning, which also re-reads the entry header and seeks to 0 again.
 * DotNetZipCompression.GetDecompressedStream relies on this rewind behaviour to return a stream
 * whose reads yield the first entry's contents.
 */
using System.IO;
using Ionic.Zip;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Compression
{
    public class ZipInputStreamSeekable : Stream
    {
        public ZipInputStreamSeekable(ZipInputStream zipInputStream)
        {
            this.zipInputStream = zipInputStream;
        }

        public override void Flush()
        {
            zipInputStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // The returned position comes from this first seek; the extra steps taken for a rewind
            // do not change it.
            var newPosition = zipInputStream.Seek(offset, origin);
            if (offset == 0 && origin == SeekOrigin.Begin)
            {
                // Only for a full rewind: after the raw seek, the header is read again and the
                // seek repeated, so later reads start at the entry's data.
                zipInputStream.GetNextEntry();
                zipInputStream.Seek(offset, origin);
            }
            return newPosition;
        }

        public override void SetLength(long value)
        {
            zipInputStream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return zipInputStream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            zipInputStream.Write(buffer, offset, count);
        }

        public ZipEntry GetNextEntry()
        {
            return zipInputStream.GetNextEntry();
        }

        public override bool CanRead => zipInputStream.CanRead;
        public override bool CanSeek => zipInputStream.CanSeek;
        public override bool CanWrite => zipInputStream.CanWrite;
        public override long Length => zipInputStream.Length;

        public override long Position
        {
            get => zipInputStream.Position;
            set => zipInputStream.Position = value;
        }

        /// <summary>
        /// The wrapped ZipInputStream is disposed together with this wrapper.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            zipInputStream.Dispose();
        }

        private readonly ZipInputStream zipInputStream;
    }
}
