/*
 * Declares two dual COM interfaces for Sfr report containers and their documents. The container
 * has the same members as the other report containers minus TerritorialInspection, but in a
 * different order, with Inspection and Organization placed before Id. The document interface adds
 * a file name, registration number, form name and a ContentSize.
 */
using System.Runtime.InteropServices;


using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("89370881-0a5a-45f8-a95a-c3db75c3651c")]
    public interface ISfrReportDCDescriptor
    {
        [NotNull]
        ICollectionWrapper GetDocuments();

        [NotNull]
        ICollectionWrapper FindDocumentsByType([NotNull] string documentType);

        [CanBeNull]
        DocumentDescriptor FindDocumentById([NotNull] string documentId);

        [CanBeNull]
        IInspectionDescriptor Inspection { get; }

        [CanBeNull]
        IOrganizationDescriptor Organization { get; }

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
    }

    /// <summary>
    /// Member order differs from the Fns and Pfr document interfaces because GetStream follows
    /// GetSignatures directly, so slot layouts cannot be shared across them.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("5d94ea9b-0862-41e7-b275-f515ca6f1bbe")]
    public interface ISfrReportDocumentDescriptor
    {
        [NotNull]
        ICollectionWrapper GetSignatures();

        /// <summary>
        /// Uses the partly qualified COM.Stream namespace because this file has no using for it.
        /// </summary>
        COM.Stream.IStreamWrapper GetStream();

        [NotNull]
        string Id { get; }

        /// <summary>
        /// FileName, SfrRegistrationNumber and FormName carry no nullness attribute, unlike Id and
        /// the type fields below.
        /// </summary>
        string FileName { get; }

        string SfrRegistrationNumber { get; }

        string FormName { get; }

        [NotNull]
        string DocumentType { get; }

        [NotNull]
        string ContentType { get; }

        [NotNull]
        ICollectionWrapper Content { get; }

        /// <summary>
        /// A long, so values beyond int's 2,147,483,647 fit; the interface does not state the unit.
        /// </summary>
        long ContentSize { get; }
    }
}
