/*
 * Exposes to COM the job factory for a report flow with ISfrReportDCDescriptor descriptors, built
 * from content or from a file path. It pairs CanCheck with CreateCheckJob and CanSend with
 * CreateSendJob, and keeps the shared request-news members. For a dual COM interface, member order
 * fixes the vtable slots. Reordering or inserting members here, or in the other dual interfaces,
 * breaks clients bound to the old layout.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    [ComVisible(true), Guid("5b3b532a-653d-4565-9312-c4a8f208c244"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISfrReportDCService
    {
        /// <summary>
        /// Unlike the other services' CreateDC, this takes only one report content, with no
        /// attachments or file names.
        /// </summary>
        [NotNull]
        ISfrReportDCDescriptor CreateDCFromContent([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable reportContent);

        [NotNull]
        ISfrReportDCDescriptor CreateDCFromFile([NotNull] string path);

        bool CanCheck([NotNull] string id);

        [NotNull]
        IJobDescriptor CreateCheckJob([NotNull] string id);

        bool CanSend([NotNull] string id);

        [NotNull]
        IJobDescriptor CreateSendJob([NotNull] string id);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobs();

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriod([NotNull] string from, [NotNull] string to);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForAccounts([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable accountIDs);

        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriodForAccounts([NotNull] string from, [NotNull] string to, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable accountIDs);

        [NotNull]
        string ServiceName { get; }
    }
}
