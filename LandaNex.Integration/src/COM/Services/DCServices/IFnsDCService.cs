/*
 * Exposes to COM, as a dual interface, the job and descriptor factory for one flow. Besides the
 * shared send and request-news members, it builds report descriptors in three ways: from in-memory
 * content, from content with named attachments, or from files. It also creates check jobs. CanSend
 * and CanCheck are separate boolean queries beside CreateSendJob and CreateCheckJob, so a caller
 * can test an id before asking for a job. The interface itself enforces no call order.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    [ComVisible(true), Guid("17848EA8-56CC-40c8-A42D-D9E72308E8F2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFnsDCService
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

        [NotNull]
        IFnsReportDCDescriptor CreateDC([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable content);

        /// <summary>
        /// Attachment contents and attachment file names come as two separate enumerables, and
        /// nothing in the signature ties their lengths or order together.
        /// </summary>
        [NotNull]
        IFnsReportDCDescriptor CreateDCWithAttachments([NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable content, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsContents, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames);

        [NotNull]
        IFnsReportDCDescriptor CreateDCFromFile([NotNull] string path);
        /// <summary>
        /// Takes the report from a file path and names attachments only by file name, unlike
        /// CreateDCWithAttachments, which needs their contents.
        /// </summary>
        [NotNull]
        IFnsReportDCDescriptor CreateDCFromFiles([NotNull] string path, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames);

        [NotNull]
        IJobDescriptor CreateCheckJob([NotNull] string id);

        /// <summary>
        /// Has the same parameter and return type as CreateCheckJob; the two differ here only by
        /// name.
        /// </summary>
        [NotNull]
        IJobDescriptor CreateAsyncCheckJob([NotNull] string id);

        /// <summary>
        /// Takes an account id rather than a report id, unlike the other check members.
        /// </summary>
        [NotNull]
        IJobDescriptor CreateRetrieveCheckResultsJob([NotNull] string accountId);

        bool CanCheck([NotNull] string id);

        [NotNull]
        string ServiceName { get; }
    }
}
