/*
 * Extends the shared DC contract with factories for an IFnsReportDCDescriptor. The descriptor can
 * be built from raw bytes or from a file path, with or without attachments. The interface also
 * adds separate check and async-check job factories, a job that retrieves check results per
 * account, and a check test for an id.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    // ReSharper disable TooManyMembersInInterface
    [ComVisible(false)]
    public interface IFnsDCService : IDCServiceBase
    // ReSharper restore TooManyMembersInInterface
    {
        [NotNull]
        IFnsReportDCDescriptor CreateDC([NotNull] byte[] content);

        /// <summary>
        /// Attachment contents and file names arrive as two separate sequences, not as paired
        /// items.
        /// </summary>
        [NotNull]
        IFnsReportDCDescriptor CreateDCWithAttachments([NotNull] byte[] content, [NotNull] IEnumerable<byte[]> attachmentsContents, [NotNull] IEnumerable<string> attachmentsFileNames);

        [NotNull]
        IFnsReportDCDescriptor CreateDCFromFile([NotNull] string path);

        [NotNull]
        IFnsReportDCDescriptor CreateDCFromFiles([NotNull] string path, [NotNull] IEnumerable<string> attachmentsFileNames);

        [NotNull]
        IJobDescriptor CreateCheckJob([NotNull] string id);

        [NotNull]
        IJobDescriptor CreateAsyncCheckJob([NotNull] string id);

        /// <summary>
        /// This factory is keyed by account, while the other job factories here take a DC id.
        /// </summary>
        [NotNull]
        IJobDescriptor CreateRetrieveCheckResultsJob([NotNull] string accountId);

        bool CanCheck([NotNull] string id);
    }
}
