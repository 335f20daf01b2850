/*
 * Declares the read-only COM view of a certificate: its id, owner name, validity bounds,
 * thumbprint and serial number, all as not-null strings. The content is offered both as an
 * ICollectionWrapper and as Base64Content, which, unlike the rest, has no not-null annotation.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("95A48019-ABFC-48c4-A0DF-EA643C4DE967")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICertificateDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string OwnerName { get; }

        [NotNull]
        string ValidFrom { get; }

        [NotNull]
        string ValidTo { get; }

        [NotNull]
        string Thumbprint { get; }

        [NotNull]
        string SerialNumber { get; }

        [NotNull]
        ICollectionWrapper Content { get; }

        string Base64Content { get; }
    }
}
