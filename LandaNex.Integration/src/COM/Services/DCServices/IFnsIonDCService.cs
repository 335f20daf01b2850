/*
 * Exposes to COM the job factory for a flow whose descriptors are IFnsIonDCDescriptor. It offers
 * send and request-news jobs but, unlike IFnsDCService, no check members. A descriptor is built
 * either from content plus a single file name or from a file path.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    [ComVisible(true), Guid("6C52BE6A-DC06-4a35-8409-1A63D9379BA1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFnsIonDCService
    {
        [NotNull]
        string ServiceName { get; }

        [NotNull]
        IJobDescriptor CreateSendJob([NotNull] string id);

        bool CanSend([NotNull] string id);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobs();

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriod([NotNull] string from, [NotNull] string to);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForAccounts([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable accountIDs);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriodForAccounts([NotNull] string from, [NotNull] string to, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable accountIDs);

        /// <summary>
        /// Pairs one content enumerable with a single file name rather than with separate
        /// attachment collections.
        /// </summary>
        [NotNull]
        IFnsIonDCDescriptor CreateDC([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable content, [NotNull] string fileName);
        [NotNull]
        IFnsIonDCDescriptor CreateDCFromFile([NotNull] string path);
    }
}
