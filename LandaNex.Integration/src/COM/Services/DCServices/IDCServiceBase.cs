/*
 * Groups, without exposing them to COM, the job-building members that each dual service interface
 * below declares again with the same signatures; none of those interfaces inherits from this one,
 * so a change here is not carried over to them.
 */
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    [ComVisible(false)]
    public interface IDCServiceBase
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

        /// <summary>
        /// Joins the filters of the two overloads above it: a period given as two strings and a set
        /// of account ids. The signature leaves it to the implementer how the strings are parsed.
        /// </summary>
        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriodForAccounts([NotNull] string from, [NotNull] string to, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable accountIDs);

        [NotNull]
        string ServiceName { get; }
    }
}
