/*
 * Not exposed to COM; this adds to the document descriptor a file name marked as never null.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    [ComVisible(false)]
    public interface IAttachmentDocumentDescriptor : IDocumentDescriptor
    {
        string FileName{
            [NotNull]
            get;
        }
    }
}
