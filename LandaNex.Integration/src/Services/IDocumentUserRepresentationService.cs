/*
 * Service that reports whether a document, given by id, has a user representation, and returns
 * that representation as a non-null string.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [ComVisible(false)]
    public interface IDocumentUserRepresentationService : IService
    {
        bool CanGetUserRepresentation([NotNull] string id);

        [NotNull]
        string GetUserRepresentation([NotNull] string id);
    }
}
