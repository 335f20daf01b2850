/*
 * Declares five dual COM interfaces for Pfr report containers and the documents they hold: bunches
 * of report files, check results, receipt acknowledgements and protocols. Each of the four
 * document interfaces opens with the same six members (GetSignatures, Id, DocumentType,
 * ContentType, Content and GetStream) in that order and then adds its own fields. The container
 * interface lists its documents and searches them. NotNull and CanBeNull mark which values may be
 * null, and each Guid fixes the identifier COM clients bind to.
 */
using System;
using System.Runtime.InteropServices;


using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr
{
    /// <summary>
    /// Declaration order sets the vtable slots here, so a member placed between existing ones
    /// shifts the slots of every member after it.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("E07FDEA9-A7A9-48b3-A5DE-00B2C0B9A875")]
    public interface IPfrBunchDocumentDescriptor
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
        /// GetStream carries no nullness attribute, unlike its neighbours, so a stream is not
        /// promised.
        /// </summary>
        IStreamWrapper GetStream();

        [NotNull]
        string FileName { get; }

        [NotNull]
        string RegistrationNumber { get; }

        [NotNull]
        string FormName { get; }

        [CanBeNull]
        string CorrectionType { get; }

        [CanBeNull]
        string ReportingPeriodBegin { get; }

        [CanBeNull]
        string ReportingPeriodEnd { get; }

        [CanBeNull]
        string FormType { get; }

        /// <summary>
        /// BatchNumber is a plain int with no null form, unlike the nullable string fields around
        /// it.
        /// </summary>
        int BatchNumber { get; }

        [CanBeNull]
        string BunchType { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("16E8A679-B64E-44B9-833E-6D23C7DE0F36")]
    public interface IPfrCheckDocumentResultDescriptor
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
        /// Holds the checked document's Id as a string rather than a descriptor, so reaching that
        /// document takes a lookup such as FindDocumentById on the container.
        /// </summary>
        [NotNull]
        string CheckedDocumentId { get; }

        [NotNull]
        string CheckStatus { get; }

        [NotNull]
        string Program { get; }

        [CanBeNull]
        string ProgramName { get; }

        [CanBeNull]
        string ProgramVersion { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("535B0319-ECF6-4cb9-8768-A1F7A680CC24")]
    public interface IPfrReportAckDocumentDescriptor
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
        string ReceiveDateTime { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("05243F82-86E7-4b03-8F53-F6111E505DAA")]
    public interface IPfrReportDCDescriptor
    {
        [NotNull]
        ICollectionWrapper GetDocuments();

        /// <summary>
        /// Unlike in the Fns and Sfr containers, the documentType and documentId parameters here
        /// carry no NotNull attribute.
        /// </summary>
        [NotNull]
        ICollectionWrapper FindDocumentsByType(string documentType);

        [CanBeNull]
        DocumentDescriptor FindDocumentById(string documentId);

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

        [CanBeNull]
        IInspectionDescriptor Inspection { get; }

        /// <summary>
        /// FormType and CorrectionType also appear on bunch documents; here they are
        /// container-level values and may be null.
        /// </summary>
        [CanBeNull]
        string FormType { get; }

        [CanBeNull]
        string CorrectionType { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("52759708-A156-4b32-AF58-D9CCF90F9F12")]
    public interface IPfrReportProtocolDocumentDescriptor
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
        /// SendDateTime is a non-null string whose format the interface does not fix.
        /// </summary>
        [NotNull]
        string SendDateTime { get; }

        bool IsAffirmative { get; }
    }
}
