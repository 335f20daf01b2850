/*
 * Declares the COM service that lists records about bad containers, removes a record by id, and
 * creates jobs that request a record's bad documents.
 */
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("57B84297-2DCC-472a-989F-87BF71F0C307")]
    public interface IBadDCService
    {
        [NotNull]
        ICollectionWrapper GetAllBadDCInfos();

        void RemoveBadDCInfo([NotNull] string id);

        /// <summary>
        /// Returns a non-null collection rather than one job, so a single record may produce
        /// several jobs.
        /// </summary>
        [NotNull]
        ICollectionWrapper CreateRequestBadDocumentsJobs([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
