/*
 * COM view of one document that mixes snapshot and live data. The type, content type, id and
 * converted signatures are captured at construction, while Content, ContentSize and GetStream read
 * from the kept source on each call. Content is refused above a size limit, so large documents
 * have to be read through GetStream instead.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Stream;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("E0C3626B-B2E7-4d4e-91CF-DB119948417E")]
public class DocumentDescriptor : IDocumentDescriptor
{
    protected DocumentDescriptor([NotNull] Integration.Descriptors.IDocumentDescriptor source)
    {
        this.source = source;
        // Signatures are converted and materialized once; GetSignatures wraps this same list each
        // time.
        signatures = source.GetSignatures().Select(SignatureDescriptor.Create).ToList();
        DocumentType = source.DocumentType;
        ContentType = source.ContentType;
        Id = source.Id;
    }

    [NotNull]
    public ICollectionWrapper GetSignatures()
    {
        return new CollectionWrapper(signatures);
    }

    [NotNull]
    public string DocumentType { get; private set; }

    [NotNull]
    public string ContentType { get; private set; }

    [NotNull]
    public ICollectionWrapper Content
    {
        get
        {
            // The limit is 200 * 1048576 = 209,715,200 bytes. A document of exactly that size
            // still passes, and one byte more throws InvalidOperationException.
            if(source.ContentSize > 200*MB)
                throw new InvalidOperationException("Размер содержимого документа превышает 200МБ. Для получения содержимого документа воспользуйтесь методом IDocumentDescriptor.GetStream().");
            return new CollectionWrapper(source.Content);
        }
    }

    public long ContentSize
    {
        get { return source.ContentSize; }
    }

    public IStreamWrapper GetStream()
    {
        return new StreamWrapper(source.GetStream());
    }

    [NotNull]
    public string Id { get; private set; }

    internal static DocumentDescriptor Create([CanBeNull] Integration.Descriptors.IDocumentDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new DocumentDescriptor(sourceCur));
    }

    /// <summary>
    /// Kept so that the content members reach the underlying document on demand instead of copying
    /// its bytes at construction.
    /// </summary>
    private readonly Integration.Descriptors.IDocumentDescriptor source;
    private readonly ICollection signatures;
    private const int MB = 1048576;
}
}
