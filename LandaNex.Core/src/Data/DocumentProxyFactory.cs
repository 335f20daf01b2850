/*
 * Builds document proxies from an id, bytes, IDataWithSize or a file, with an optional content
 * type or file name. Overloads without an id generate one with Guid.NewGuid, and overloads without
 * content use an empty byte array. The return type tells which proxy you get: plain, content typed
 * or file.
 */
using System;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class DocumentProxyFactory
    {
        [NotNull]
        public static IDocumentProxy Create(Guid id)
        {
            return Create(id, new byte[0]);
        }

        /// <summary>
        /// Gets a fresh id on every call, so two calls with the same bytes yield proxies with
        /// distinct ids.
        /// </summary>
        [NotNull]
        public static IDocumentProxyWithContentType Create([NotNull] byte[] content, ContentType contentType)
        {
            return Create(Guid.NewGuid(), content, contentType);
        }

        [NotNull]
        public static IDocumentProxyWithContentType Create(Guid id, ContentType contentType)
        {
            return Create(id, new byte[0], contentType);
        }

        [NotNull]
        public static IDocumentProxyWithContentType Create(Guid id, [NotNull] byte[] content, ContentType contentType)
        {
            return new ContentTypeDocumentProxy(id, content, contentType);
        }

        [NotNull]
        public static IDocumentProxyWithContentType Create(Guid id, [NotNull] IDataWithSize content, ContentType contentType)
        {
            return new ContentTypeDocumentProxy(id, content, contentType);
        }

        [NotNull]
        public static IDocumentProxy Create()
        {
            return Create(Guid.NewGuid(), new byte[0]);
        }

        [NotNull]
        public static IDocumentProxy Create([NotNull] byte[] content)
        {
            return Create(Guid.NewGuid(), content);
        }

        /// <summary>
        /// Unlike the content-typed overloads, data goes straight to DocumentProxy without a
        /// content type.
        /// </summary>
        [NotNull]
        public static IDocumentProxy Create([NotNull] IDataWithSize content)
        {
            return new DocumentProxy(Guid.NewGuid(), content);
        }

        /// <summary>
        /// A null file is rejected here with ArgumentNullException before any FileDocumentProxy is
        /// built; the id is generated inside that constructor.
        /// </summary>
        [NotNull]
        public static IFileDocumentProxy Create([NotNull] IFile file)
        {
            if(file == null)
                throw new ArgumentNullException(nameof(file));
            return new FileDocumentProxy(file);
        }

        [NotNull]
        public static IDocumentProxy Create(Guid id, [NotNull] byte[] content)
        {
            return new DocumentProxy(id, content);
        }

        [NotNull]
        public static IDocumentProxy Create(Guid id, [NotNull] IDataWithSize content)
        {
            return new DocumentProxy(id, content);
        }

        /// <summary>
        /// Goes through the FileDocumentProxy constructor that also runs DocumentFileLengthChecker
        /// on the name and content; the IDataWithSize overload below does not.
        /// </summary>
        [NotNull]
        public static IFileDocumentProxy Create(Guid id, [NotNull] byte[] content, [NotNull] string fileName)
        {
            return new FileDocumentProxy(id, content, fileName);
        }

        [NotNull]
        public static IFileDocumentProxy Create(Guid id, [NotNull] IDataWithSize content, [NotNull] string fileName)
        {
            return new FileDocumentProxy(id, content, fileName);
        }

        /// <summary>
        /// Content comes first, then the name; the id is generated.
        /// </summary>
        [NotNull]
        public static IFileDocumentProxy Create([NotNull] byte[] content, [NotNull] string filename)
        {
            return Create(Guid.NewGuid(), content, filename);
        }
    }
}
