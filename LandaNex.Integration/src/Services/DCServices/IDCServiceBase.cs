/*
 * Defines the contract shared by the DC services in this folder. Each one creates job descriptors
 * for sending a DC and for requesting news, and news requests can be narrowed by a date range, by
 * account IDs, or by both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    // ReSharper disable TooManyMembersInInterface
    [ComVisible(false)]
    public interface IDCServiceBase : IService
    // ReSharper restore TooManyMembersInInterface
    {
        [NotNull]
        IJobDescriptor CreateSendJob([NotNull] string id);

        /// <summary>
        /// Takes the same id as CreateSendJob, so a caller can test an id before building a send
        /// job for it.
        /// </summary>
        bool CanSend([NotNull] string id);

        [NotNull]
        ICollection<IJobDescriptor> CreateRequestNewsJobs();

        [NotNull]
        ICollection<IJobDescriptor> CreateRequestNewsJobsForPeriod(DateTime from, DateTime to);

        [NotNull]
        ICollection<IJobDescriptor> CreateRequestNewsJobsForAccounts([NotNull] IEnumerable<string> accountIDs);

        [NotNull]
        ICollection<IJobDescriptor> CreateRequestNewsJobsForPeriodForAccounts(DateTime from, DateTime to, [NotNull] IEnumerable<string> accountIDs);
    }
}
