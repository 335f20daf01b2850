/*
 * Declares the COM service that turns a document, chosen by id, into a non-null string for users,
 * with CanGetUserRepresentation available to test an id first.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("75F2FA89-C4C6-4902-B04E-C25A1638AE4A")]
    public interface IDocumentUserRepresentationService
    {
        bool CanGetUserRepresentation([NotNull] string id);

        [NotNull]
        string GetUserRepresentation([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
