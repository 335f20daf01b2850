/*
 * Adds the outcome of a document check to the base document view. DocumentDescriptor's constructor
 * first copies the shared document fields from the source, then the id of the checked document and
 * the check status are copied. Create passes the private constructor to
 * COMDescriptorsFactory.CreateSafely.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("02B843C8-F92F-40e9-97A6-BEE3619C3308")]
public class CheckDocumentResultDescriptor : DocumentDescriptor, ICheckDocumentResultDescriptor
{
    private CheckDocumentResultDescriptor([NotNull] Integration.Descriptors.ICheckDocumentResultDescriptor source)
        : base(source)
    {
        CheckedDocumentId = source.CheckedDocumentId;
        CheckStatus = source.CheckStatus;
    }

    [NotNull]
    public string CheckedDocumentId { get; private set; }

    [NotNull]
    public string CheckStatus { get; private set; }

    internal static CheckDocumentResultDescriptor Create([CanBeNull] Integration.Descriptors.ICheckDocumentResultDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new CheckDocumentResultDescriptor(sourceCur));
    }
}
}
