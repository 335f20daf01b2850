/*
 * Declares a COM document view with the usual document members (signatures, id, document type,
 * content type, content and a stream). It adds CheckedDocumentId, naming another document, and
 * CheckStatus, a string. GetStream is the only member without a not-null annotation.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("4E145D35-2959-4a2f-85B2-AB4E55F8608E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICheckDocumentResultDescriptor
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
        string CheckedDocumentId { get; }

        [NotNull]
        string CheckStatus { get; }
    }
}
