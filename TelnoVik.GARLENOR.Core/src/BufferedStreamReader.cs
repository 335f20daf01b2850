using System;
using System.IO;
using System.Threading;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// Reads a stream in chunks without blocking the caller: ReadChunk starts a read when none is running,
    /// ChunkReadCompletedWaitHandle is signalled when it ends, and the bytes read so far are kept together.
    /// </summary>
    public class BufferedStreamReader
    {
        public BufferedStreamReader([NotNull] StreamReader reader)
            : this(reader.BaseStream)
        {
        }

        public BufferedStreamReader([NotNull] Stream stream)
        {
            this.stream = stream;
        }

        public void ReadChunk()
        {
            lock(sync)
            {
                if(streamReadCompleted || readInProgress)
                    return;
                readInProgress = true;
                chunkReadCompleted.Reset();
            }
            try
            {
                stream.BeginRead(buffer, 0, buffer.Length, OnChunkRead, null);
            }
            catch(IOException)
            {
                ChunkRead(0);
            }
        }

        public bool StreamReadCompleted
        {
            get
            {
                lock(sync)
                    return streamReadCompleted;
            }
        }

        /// <summary>
        /// Once the stream has ended the handle stays signalled.
        /// </summary>
        [NotNull]
        public WaitHandle ChunkReadCompletedWaitHandle
        {
            get { return StreamReadCompleted ? EmptyWaitHandle.Handle : chunkReadCompleted; }
        }

        [NotNull]
        public BinaryData GetAllStreamData()
        {
            lock(sync)
                return new BinaryData(data.ToArray());
        }

        private void OnChunkRead(IAsyncResult asyncResult)
        {
            int bytesRead;
            try
            {
                bytesRead = stream.EndRead(asyncResult);
            }
            catch(IOException)
            {
                bytesRead = 0;
            }
            ChunkRead(bytesRead);
        }

        private void ChunkRead(int bytesRead)
        {
            lock(sync)
            {
                // A read of zero bytes marks the end of the stream.
                if(bytesRead == 0)
                    streamReadCompleted = true;
                else
                    data.Write(buffer, 0, bytesRead);
                readInProgress = false;
                chunkReadCompleted.Set();
            }
        }

        private readonly Stream stream;
        private readonly byte[] buffer = new byte[4096];
        private readonly MemoryStream data = new MemoryStream();
        private readonly ManualResetEvent chunkReadCompleted = new ManualResetEvent(false);
        private readonly object sync = new object();
        private bool streamReadCompleted;
        private bool readInProgress;
    }
}
