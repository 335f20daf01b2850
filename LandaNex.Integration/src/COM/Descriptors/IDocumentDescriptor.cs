/*
 * Declares the base read-only COM view of a document: its id, document type, content type,
 * signatures, a long ContentSize, and content offered both as an ICollectionWrapper and through
 * GetStream. GetStream alone has no not-null annotation.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("C50B400A-F8D5-470a-8535-CE89C8F29CD7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDocumentDescriptor
    {
        [NotNull]
        ICollectionWrapper GetSignatures();

        [NotNull]
        string Id { get; }

        [NotNull]
        string DocumentType { get; }

        [NotNull]
        string ContentType { get; }

        [NotNull]
        ICollectionWrapper Content { get; }

        long ContentSize { get; }

        IStreamWrapper GetStream();
    }
}
