/*
 * Exposes to COM the job factory for a flow whose report descriptors are built from bunches plus
 * attachments. The four CreateDC variants differ in where the content comes from: file names with
 * bunch contents, raw contents for both, contents with a contentCompressed flag, or file names
 * only. Checking returns a collection of jobs for one id rather than a single job. CanCheck and
 * CanSend let a caller test an id before asking for jobs.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    [ComVisible(true), Guid("79C23A87-AD1D-4eb8-9407-2AFACCCACA07"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPfrDCService
    {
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

        /// <param name="bunchesContents">Должен содержать OLE-объекты типа ICollectionWrapper или Byte[]</param>
        /// <param name="bunchesFileNames">Должен содержать OLE-объекты типа String</param>
        /// <param name="attachmentsFileNames">Должен содержать OLE-объекты типа String</param>
        [NotNull]
        IPfrReportDCDescriptor CreateDC([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames);

        /// <summary>
        /// Takes bunch and attachment contents directly, each beside its own enumerable of file
        /// names. Because all four are marked NotNull, empty enumerables rather than null are
        /// expected when there are no attachments.
        /// </summary>
        [NotNull]
        IPfrReportDCDescriptor CreateDCFromContents([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames);
        /// <summary>
        /// Takes the same four collections as CreateDCFromContents plus a contentCompressed flag;
        /// the method name marks the contents as Base64.
        /// </summary>
        [NotNull]
        IPfrReportDCDescriptor CreateDCFromBase64Contents([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames, bool contentCompressed);

        /// <summary>
        /// Takes no contents at all, only bunch and attachment file names.
        /// </summary>
        [NotNull]
        IPfrReportDCDescriptor CreateDCFromFiles([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames);

        /// <summary>
        /// Returns a collection wrapper of jobs, where the other services return a single check job
        /// for an id.
        /// </summary>
        [NotNull]
        ICollectionWrapper CreateCheckJobs([NotNull] string id);

        bool CanCheck([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
