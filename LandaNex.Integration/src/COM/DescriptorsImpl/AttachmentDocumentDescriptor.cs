/*
 * Extends the document view with the attachment's file name. The base DocumentDescriptor
 * constructor runs first and takes signatures, type, content type and id from the same source,
 * then FileName is copied. Create hands the private constructor to
 * COMDescriptorsFactory.CreateSafely and returns the concrete type.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("B9C23583-D4BA-4884-BBA7-52B337CBE519")]
public class AttachmentDocumentDescriptor : DocumentDescriptor, IAttachmentDocumentDescriptor
{
    private AttachmentDocumentDescriptor([NotNull] Integration.Descriptors.IAttachmentDocumentDescriptor source)
        : base(source)
    {
        FileName = source.FileName;
    }

    [NotNull]
    public string FileName { get; private set; }

    internal static AttachmentDocumentDescriptor Create([CanBeNull] Integration.Descriptors.IAttachmentDocumentDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new AttachmentDocumentDescriptor(sourceCur));
    }
}
}
