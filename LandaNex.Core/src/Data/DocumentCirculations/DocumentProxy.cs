/*
 * Wraps a document id together with its data. The byte content is read from the data stream on
 * first request and then kept.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentProxy : IDocumentProxy
    {
        public DocumentProxy(Guid id, IDataWithSize data)
        {
            Id = id;
            Data = data;
        }

        /// <summary>
        /// When built from bytes, both Content and Size are served from the array without reading
        /// the stream.
        /// </summary>
        public DocumentProxy(Guid id, [NotNull] byte[] content)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            Id = id;
            this.content = content;
            Data = new MemoryData(content);
        }

        public Guid Id { get; private set; }
        public IDataWithSize Data { get; private set; }
        public byte[] Content 
        {
            get
            {
                // Reads the whole stream once and caches the bytes; later calls and Size reuse the
                // array.
                if (content == null)
                {
                    using (System.IO.Stream dataStream = Data.GetStream())
                    {
                        content = dataStream.TailToArray();
                    }
                }
                return content;
            }
        }

        public long Size
        {
            get
            {
                // Once content is cached, its length is returned instead of asking the data
                // source.
                if (content != null)
                    return content.Length;
                return Data.Size;
            }
        }

        private byte[] content;
    }
}
