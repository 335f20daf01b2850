/*
 * Declares the COM service that reads containers: a total count, a window of containers selected
 * by start and count, and a lookup by id that may return null.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("0DC1E4E3-8581-4570-8AA0-64D2F3B85EAB")]
    public interface IDCProviderService
    {
        int GetAllDCsCount();

        /// <summary>
        /// start and count are plain ints, and GetAllDCsCount gives the total a caller can page
        /// across; the result is non-null by contract.
        /// </summary>
        [NotNull]
        ICollectionWrapper GetDCs(int start, int count);

        [CanBeNull]
        DCDescriptor FindDCById([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
