/*
 * A buffer stream that keeps written bytes in memory until a size predicate reports the data as
 * big, then moves everything to a temporary file and keeps writing there. Reads, seeks and length
 * go to whichever stream is current. Disposing fixes the result: GetData returns null until then,
 * and afterwards a MemoryData holding the buffered bytes or a TempFileData pointing at the file.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using ICSharpCode.SharpZipLib.Core;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class MemoryFileCombinedStream : Stream
    {
        /// <summary>
        /// The default threshold is MemCacheSize, and temp files go to the application's default
        /// temp-files directory.
        /// </summary>
        public MemoryFileCombinedStream()
            : this(size => size >= MemCacheSize, ApplicationLocation.DataDefaultLocation.TempFilesDirectory.GetPath())
        {
        }

        /// <summary>
        /// The directory is created at construction if missing, so the later spill does not fail
        /// for that reason.
        /// </summary>
        public MemoryFileCombinedStream(Func<long, bool> isBig, string tempFilesDirectory)
        {
            this.isBig = isBig;
            this.tempFilesDirectory = tempFilesDirectory;
            if(!Directory.Exists(tempFilesDirectory))
                Directory.CreateDirectory(tempFilesDirectory);
            innerStream = new MemoryStream(BufferSize);
        }

        public IDataWithSize GetData()
        {
            return data;
        }

        public override void Flush()
        {
            innerStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return innerStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            innerStream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return innerStream.Read(buffer, offset, count);
        }

        /// <summary>
        /// The predicate sees the length the memory buffer would reach with this write, so the
        /// switch happens before the write and the file receives all the data. Example with the
        /// default threshold: 24 MB buffered plus a 2 MB write gives isBig(26 MB) true, so the 24
        /// MB are copied to the file and the 2 MB are appended there. Once the inner stream is a
        /// file, the check is skipped from then on.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            var memoryStream = innerStream as MemoryStream;
            if(memoryStream != null)
            {
                if(isBig(innerStream.Length + count))
                {
                    var tmpStream = innerStream;
                    innerStream = CreateFileStream(tmpStream);
                    tmpStream.Dispose();
                }
            }
            innerStream.Write(buffer, offset, count);
        }

        public override bool CanRead { get { return innerStream.CanRead; } }
        public override bool CanSeek { get { return innerStream.CanSeek; } }
        public override bool CanWrite { get { return innerStream.CanWrite; } }
        public override long Length { get { return innerStream.Length; } }

        public override long Position
        {
            get { return innerStream.Position; }
            set { innerStream.Position = value; }
        }

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops apart from base cleanup. The file
        /// stream is closed before TempFileData takes its name, so the file can be reopened for
        /// reading. A stream of any other type is only disposed and leaves data null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(disposed)
                    return;
                var memoryStream = innerStream as MemoryStream;
                if(memoryStream != null)
                {
                    data = new MemoryData(innerStream.ToArray());
                    memoryStream.Dispose();
                }
                else
                {
                    var fileStream = innerStream as FileStream;
                    if(fileStream != null)
                    {
                        fileStream.Dispose();
                        data = new TempFileData(fileStream.Name);
                    }
                    else
                        innerStream.Dispose();
                }
                disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Rewinds the source so the whole buffer is copied, whatever its position, into a new
        /// GUID-named file; the returned stream is left positioned after the copied bytes.
        /// </summary>
        private FileStream CreateFileStream(Stream stream)
        {
            var fileName = Path.Combine(tempFilesDirectory, Guid.NewGuid().ToString());
            stream.Seek(0, SeekOrigin.Begin);
            var fileStream = new FileStream(fileName, FileMode.Create);
            var buffer = new byte[BufferSize];
            StreamUtils.Copy(stream, fileStream, buffer);
            return fileStream;
        }

        /// <summary>
        /// The spill threshold used by the parameterless constructor.
        /// </summary>
        public static readonly long MemCacheSize = NumberExtensions.Megabyte(25);
        /// <summary>
        /// Sets both the initial memory buffer capacity and the copy buffer size.
        /// </summary>
        private static readonly int BufferSize = (int)NumberExtensions.Kilobyte(100);
        private readonly Func<long, bool> isBig;
        private readonly string tempFilesDirectory;
        private bool disposed;
        private Stream innerStream;
        private IDataWithSize data;
    }
}
