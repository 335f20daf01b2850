/*
 * Declares the COM service that archives, unarchives and removes a container selected by its
 * string id.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("8D2D081C-DA86-4b27-A04C-8AC204D9B383")]
    public interface IDCManageService
    {
        void MoveToArchive([NotNull] string id);

        void MoveFromArchive([NotNull] string id);

        void Remove([NotNull] string id);

        /// <summary>
        /// Lets a caller test an id before calling Remove; the interface does not say what Remove
        /// does when this test is false.
        /// </summary>
        bool CanRemove([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
