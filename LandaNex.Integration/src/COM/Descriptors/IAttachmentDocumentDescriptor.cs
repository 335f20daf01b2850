/*
 * Declares the read-only COM view of an attached document: its id, document type, content type,
 * file name, signatures and content. The content is offered both as an ICollectionWrapper and
 * through GetStream, the only member without a not-null annotation.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("7AFF6A04-7DB7-43c6-95E4-2A5577219C78")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IAttachmentDocumentDescriptor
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

        IStreamWrapper GetStream();

        [NotNull]
        string FileName { get; }
    }
}
