/*
 * Exposes a stream to COM through byte collections instead of arrays. A caller gets a buffer from
 * CreateBuffer and fills it with Read. It may call Seek when CanSeek is true, or write the stream
 * to a file path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream
{
    [ComVisible(true), Guid("16EEC52B-C1BD-41AE-8DD2-B91FD4F6018C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStreamWrapper
    {
        bool CanSeek { get; }

        long Seek(long offset, SeekOrigin origin);
        int Read(ICollectionWrapper bytesCollection, int offset, int count);
        void WriteToFile(string filePath);
        ICollectionWrapper CreateBuffer(int size);
    }
}
