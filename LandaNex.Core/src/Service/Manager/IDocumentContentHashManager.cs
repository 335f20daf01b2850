/*
 * Declares saving a document's content hash and checking whether content, given as bytes or as a
 * stream, is already contained.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDocumentContentHashManager
    {
        bool SaveHash(IDocument document);
        bool Contains(byte[] content);
        bool Contains(Stream contentStream);
    }
}
