/*
 * Declares the read-only COM view of a DC and the documents it holds. GetDocuments returns all of
 * them and FindDocumentsByType returns a filtered collection. FindDocumentById returns a single
 * concrete DocumentDescriptor, not an interface, and may return null. Alongside these are status,
 * archived and read flags, a creation time and an optional send time as strings, and an optional
 * organization.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [Guid("FC9FF08F-3C49-4c4e-94FF-A41B83BFA57A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDCDescriptor
    {
        [NotNull]
        ICollectionWrapper GetDocuments();

        [NotNull]
        ICollectionWrapper FindDocumentsByType([NotNull] string documentType);

        [CanBeNull]
        DocumentDescriptor FindDocumentById([NotNull] string documentId);

        [NotNull]
        string Id { get; }

        [NotNull]
        string DCType { get; }

        [NotNull]
        string Status { get; }

        bool IsArchived { get; }

        bool IsRead { get; }

        [NotNull]
        string CreateTime { get; }

        [CanBeNull]
        string SendTime { get; }

        [CanBeNull]
        IOrganizationDescriptor Organization { get; }
    }
}
