/*
 * Document error with a fixed message saying that a document with the same content is already in
 * the database.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class DuplicateDocumentException : DocumentException
    {
        public DuplicateDocumentException()
            : base("Документ с таким содержимым уже присутствует в базе")
        {
        }
    }
}
