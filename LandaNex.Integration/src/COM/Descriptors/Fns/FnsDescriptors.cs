/*
 * Declares four dual COM interfaces that COM clients use to read Fns report containers and the
 * documents inside them. The container descriptor lists its documents and searches them by type or
 * id. The report, attachment and delivery-notification descriptors expose metadata, signatures,
 * raw content and a stream for each document. Each interface has a fixed Guid that COM clients
 * bind to, and the NotNull and CanBeNull attributes state which members may return null.
 */
using System.Runtime.InteropServices;


using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Fns
{
    /// <summary>
    /// A dual interface can be called through IDispatch by name and through the vtable. The vtable
    /// slots follow declaration order, so inserting or reordering members breaks early-bound
    /// clients, and so does changing the Guid.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4404009A-2B59-4e81-A505-6F03EAD17088")]
    public interface IFnsDeliveryNotificationDescriptor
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

        /// <summary>
        /// Unlike the members around it, GetStream carries no nullness attribute, so callers get no
        /// promise that a stream is returned.
        /// </summary>
        IStreamWrapper GetStream();

        /// <summary>
        /// Holds the Id of another document as a string, the same kind of value FindDocumentById
        /// takes.
        /// </summary>
        [NotNull]
        string ParentDocumentId { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B7A638D6-2A53-4D4F-8B95-D8C1B67B96A1")]
    public interface IFnsReportAttachmentDescriptor
    {
        /// <summary>
        /// Repeats the first six members of the delivery-notification interface in the same order
        /// instead of inheriting a shared base, so a change to the common set must be made in each
        /// document interface here.
        /// </summary>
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

        [NotNull]
        string AttachmentType { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("DD77C1B4-53A9-4a31-9F00-EDE68129FE9B")]
    public interface IFnsReportDCDescriptor
    {
        [NotNull]
        ICollectionWrapper GetDocuments();

        /// <summary>
        /// The result is non-null by contract, so a type with no matches gives an empty wrapper
        /// rather than null, while FindDocumentById may return null and needs a check.
        /// </summary>
        [NotNull]
        ICollectionWrapper FindDocumentsByType([NotNull] string documentType);

        /// <summary>
        /// Returns the concrete DocumentDescriptor class from DescriptorsImpl rather than an
        /// interface.
        /// </summary>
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

        /// <summary>
        /// Times are strings whose format the interface does not fix; CreateTime is promised
        /// non-null while SendTime may be null.
        /// </summary>
        [NotNull]
        string CreateTime { get; }

        [CanBeNull]
        string SendTime { get; }

        [CanBeNull]
        IOrganizationDescriptor Organization { get; }

        [CanBeNull]
        IInspectionDescriptor Inspection { get; }

        /// <summary>
        /// A second inspection with its own nullability, so either inspection may be absent
        /// independently of the other.
        /// </summary>
        [CanBeNull]
        IInspectionDescriptor TerritorialInspection { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("123F4DEB-7363-4a6a-8744-B647B9AE8178")]
    public interface IFnsReportDescriptor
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

        /// <summary>
        /// Inn, Kpp and IdPol are promised non-null, while the name, form and Knd-related fields
        /// may be null and need checks before use.
        /// </summary>
        [NotNull]
        string Inn { get; }

        [NotNull]
        string Kpp { get; }

        [CanBeNull]
        string FullName { get; }

        [NotNull]
        string IdPol { get; }

        [CanBeNull]
        string FormName { get; }

        /// <summary>
        /// Period bounds are non-null strings, with no date type enforcing their format.
        /// </summary>
        [NotNull]
        string ReportingPeriodStart { get; }

        [NotNull]
        string ReportingPeriodFinish { get; }

        [CanBeNull]
        string Knd { get; }

        [CanBeNull]
        string PrizVidDok { get; }

        [CanBeNull]
        string FormNameFromKnd { get; }
    }
}
