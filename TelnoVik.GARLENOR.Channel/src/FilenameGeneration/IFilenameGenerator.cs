/*
 * Supplies names for the package description, for each document or signature entry, and for the
 * archive itself.
 */
namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
    public interface IFilenameGenerator
    {
        string CreatePackageDescriptionFilename();
        string CreateDocumentFilename();
        string CreateArchiveFilename(string fromId, string toId, string dcType, string transactionType);
    }
}
