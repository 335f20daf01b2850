/*
 * Declares five dual COM interfaces for Ion containers and for their protocol, request, request
 * acknowledgement and response documents. None of these members carry NotNull or CanBeNull, so the
 * interfaces state nothing about which values may be null. The document interfaces offer no
 * GetStream and give content only as a collection. Each document interface opens with the same six
 * members in the same order (Id, DocumentType, ContentType, Content, GetSignatures, FileName) and
 * then adds its own fields.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.FnsIon
{
    /// <summary>
    /// Has the same members as the Fns report container except TerritorialInspection, but in a
    /// different order, so the vtable layouts differ and early-bound clients cannot treat one as
    /// the other.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("16F9109C-4609-4b0d-B521-2D0FCF12C4FB")]
    public interface IFnsIonDCDescriptor
    {
        string Id { get; }

        string DCType { get; }

        string Status { get; }

        bool IsArchived { get; }

        bool IsRead { get; }

        string CreateTime { get; }

        string SendTime { get; }

        ICollectionWrapper GetDocuments();

        ICollectionWrapper FindDocumentsByType(string documentType);

        /// <summary>
        /// Returns the concrete DocumentDescriptor class, and nothing here states whether it may be
        /// null, so callers should check.
        /// </summary>
        DocumentDescriptor FindDocumentById(string documentId);

        IOrganizationDescriptor Organization { get; }
        IInspectionDescriptor Inspection { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("0980A0A2-B497-4727-8E43-21D3F3CEBF20")]
    public interface IFnsIonProtocolDocumentDescriptor
    {
        string Id { get; }

        string DocumentType { get; }

        string ContentType { get; }

        ICollectionWrapper Content { get; }

        ICollectionWrapper GetSignatures();

        string FileName { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("07F9A969-5B05-4580-A0DB-B897C0A0361F")]
    public interface IFnsIonRequestAckDocumentDescriptor
    {
        string Id { get; }

        string DocumentType { get; }

        string ContentType { get; }

        ICollectionWrapper Content { get; }

        ICollectionWrapper GetSignatures();

        string FileName { get; }

        string ReceiveDateTime { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("07D1CAFB-88D7-481d-B126-F5698914D9E6")]
    public interface IFnsIonRequestDocumentDescriptor
    {
        string Id { get; }

        string DocumentType { get; }

        string ContentType { get; }

        ICollectionWrapper Content { get; }

        ICollectionWrapper GetSignatures();

        string FileName { get; }

        string IFnsCode { get; }

        string Inn { get; }

        string Kpp { get; }

        /// <summary>
        /// Dates and period bounds are plain strings; the interface fixes no format for them.
        /// </summary>
        string CreateDate { get; }

        string FileId { get; }

        string BeginPeriod { get; }

        string EndPeriod { get; }

        string OrganizationTitle { get; }

        string ResponseFormat { get; }

        /// <summary>
        /// ServiceId is the only numeric field in this file apart from the container's two flags,
        /// so it has no null form.
        /// </summary>
        int ServiceId { get; }

        string ServiceDescription { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("1E7728BA-5605-408a-996C-0EA160A4812E")]
    public interface IFnsIonResponseDocumentDescriptor
    {
        string Id { get; }

        string DocumentType { get; }

        string ContentType { get; }

        ICollectionWrapper Content { get; }

        ICollectionWrapper GetSignatures();

        string FileName { get; }

        /// <summary>
        /// Kept separate from DocumentType, which every document interface in this file also
        /// carries.
        /// </summary>
        string ResponseDocumentType { get; }
    }
}
