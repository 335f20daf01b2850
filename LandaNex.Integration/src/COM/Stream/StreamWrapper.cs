/*
 * Wraps a .NET stream for COM callers and moves bytes through a CollectionWrapper that
 * CreateBuffer supplies and Read refills.
 */
using System.IO;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream
{
    [ComVisible(true), Guid("7A294731-1784-42F4-A559-B8B19EF6C720"), ClassInterface(ClassInterfaceType.None)]
    public class StreamWrapper : IStreamWrapper
    {
        private readonly System.IO.Stream stream;

        internal StreamWrapper(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        public bool CanSeek
        {
            get { return stream.CanSeek; }
        }

        public long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }

        public int Read(ICollectionWrapper bytesCollection, int offset, int count)
        {
            // The collection must be a CollectionWrapper, or the cast after the read throws. Its
            // items are copied into a byte array, the stream reads into that array, and the
            // wrapper is re-initialized with it. For example, with a 10-byte buffer, offset 2 and
            // count 4, at most bytes 2 to 5 change, and the number of bytes actually read is
            // returned.
            var buffer = new byte[bytesCollection.Count];
            ((System.Collections.ICollection)bytesCollection).CopyTo(buffer, 0);
            var sizeRead = stream.Read(buffer, offset, count);
            ((CollectionWrapper)bytesCollection).Init(buffer);
            return sizeRead;
        }

        public void WriteToFile(string filePath)
        {
            stream.WriteToFile(filePath);
            // Rewinding lets a later read or write start from the beginning; a non-seekable stream
            // stays where the file write left it.
            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
        }

        public ICollectionWrapper CreateBuffer(int size)
        {
            // Returns a zero-filled byte buffer of the given length; a negative size throws
            // OverflowException.
            return new CollectionWrapper(new byte[size]);
        }
    }
}
