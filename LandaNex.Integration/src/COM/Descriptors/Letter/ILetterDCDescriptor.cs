/*
 * Dual COM interface through which clients read a letter document container: its identity, type
 * and status, archive and read flags, timestamps given as strings, reply permission, direction,
 * optional organization and counterparty contact. Documents come back as collection wrappers,
 * either all of them or filtered by type, or one at a time by id, and an unknown id yields null.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Letter
{
    [ComVisible(true)]
    [Guid("CBFF752B-98B9-4b23-BC73-E8391447F5DF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterDCDescriptor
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

        bool CanReply { get; }

        [CanBeNull]
        string ReceiveTime { get; }

        [NotNull]
        string LetterDirection { get; }

        [CanBeNull]
        IOrganizationDescriptor Organization { get; }

        [NotNull]
        ILetterContactDescriptor CounterParty { get; }
    }
}
