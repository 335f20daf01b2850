/*
 * Declares the COM service that writes the content of a document, chosen by id, to a file at the
 * given path.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("0CF2F6EE-CB26-4fa9-A03F-9BE5B9B73E43")]
    public interface IDocumentContentService
    {
        void SaveContentToFile([NotNull] string id, [NotNull] string path);

        [NotNull]
        string ServiceName { get; }
    }
}
