/*
 * Returns the empty file text for a gfv, with or without an XML declaration.
 */
namespace Kontur.FormsClassification.FictionTools
{
    public interface IEmptyFilesCache
    {
        string GetEmptyFile(int gfv);
        string GetEmptyFileWithXmlDeclaration(int gfv);
    }
}
