/*
 * Document proxy that also carries a content type fixed at construction; a byte array is wrapped
 * in MemoryData and goes through the same IDataWithSize constructor.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class ContentTypeDocumentProxy : DocumentProxy, IDocumentProxyWithContentType
    {
        public ContentTypeDocumentProxy(Guid id, [NotNull] IDataWithSize content, ContentType contentType)
            : base(id, content)
        {
            ContentType = contentType;
        }

        public ContentTypeDocumentProxy(Guid id, [NotNull] byte[] content, ContentType contentType)
            : this(id, new MemoryData(content), contentType)
        {
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public ContentType ContentType { get; private set; }
    }
}
