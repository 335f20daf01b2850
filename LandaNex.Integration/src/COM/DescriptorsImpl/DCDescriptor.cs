/*
 * Base class for COM views of a DC. Its constructor copies identifiers and flags, formats both
 * timestamps with COMDateTimeRepresentation and converts the organization. Each subclass supplies
 * the documents through the abstract Documents property, which every lookup reads at call time.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
public abstract class DCDescriptor : IDCDescriptor
{
    protected DCDescriptor([NotNull] Integration.Descriptors.IDCDescriptor source)
    {
        Id = source.Id;
        DCType = source.DCType;
        Status = source.Status;
        IsArchived = source.IsArchived;
        IsRead = source.IsRead;
        CreateTime = COMDateTimeRepresentation.ToCanonicalString(source.CreateTime);
        SendTime = COMDateTimeRepresentation.ToCanonicalString(source.SendTime);
        Organization = OrganizationDescriptor.Create(source.Organization);
    }

    [NotNull]
    public string Id { get; private set; }

    [NotNull]
    public string DCType { get; private set; }

    [NotNull]
    public string Status { get; private set; }

    public bool IsArchived { get; private set; }

    public bool IsRead { get; private set; }

    [NotNull]
    public string CreateTime { get; private set; }

    [CanBeNull]
    public string SendTime { get; private set; }

    [NotNull]
    public ICollectionWrapper GetDocuments()
    {
        // The generic collection is cast to the non-generic ICollection, so a subclass must return
        // a type implementing both interfaces, such as List<DocumentDescriptor>; otherwise this
        // throws InvalidCastException.
        return new CollectionWrapper((System.Collections.ICollection)Documents);
    }

    [NotNull]
    public ICollectionWrapper FindDocumentsByType(string documentType)
    {
        // The match uses string equality, which is ordinal and case-sensitive. The filtered list
        // is materialized before wrapping, and no match gives an empty collection.
        return new CollectionWrapper(Documents.Where((doc) => doc.DocumentType == documentType).ToList());
    }

    [CanBeNull]
    public DocumentDescriptor FindDocumentById(string documentId)
    {
        // Returns null when no document has the id; if several share it, the first in Documents
        // order wins.
        return Documents.FirstOrDefault((doc) => doc.Id == documentId);
    }

    [CanBeNull]
    public IOrganizationDescriptor Organization { get; private set; }

    protected abstract System.Collections.Generic.ICollection<DocumentDescriptor> Documents { get; }
}
}
