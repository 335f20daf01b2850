/*
 * A document proxy with a file name; its local full path may be null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IFileDocumentProxy : IDocumentProxy
    {
        string FileName { get; }
        [CanBeNull]
        string LocalFileFullPath { get; }
    }
}
