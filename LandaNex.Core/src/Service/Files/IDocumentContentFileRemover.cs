/*
 * Declares one parameterless Subscribe method that callers invoke to start the remover's handling.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Files
{
    public interface IDocumentContentFileRemover
    {
        void Subscribe();
    }
}
