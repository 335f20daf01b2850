/*
 * Dual COM interface for one document inside a letter: its id, type, content type and content,
 * signatures as a collection wrapper, a stream accessor, the retroconversion flag, topic and body,
 * and an optional category and parent letter id.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Letter
{
    [ComVisible(true)]
    [Guid("5C2DECA3-71E1-4a1c-8776-C9775BCDE724")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterDocumentDescriptor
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

        Stream.IStreamWrapper GetStream();

        bool IsRetroconversion { get; }

        [NotNull]
        string Topic { get; }

        [NotNull]
        string Body { get; }

        [CanBeNull]
        string Category { get; }

        [CanBeNull]
        string ParentLetterId { get; }
    }
}
