/*
 * Shared base for the COM DC service wrappers. It holds the integration-layer service, turns that
 * service's jobs into COM JobDescriptor objects, and turns its job collections into
 * CollectionWrapper lists. Date strings from COM are converted with
 * COMDateTimeRepresentation.ToLocalDateTime. Untyped COM enumerables of account ids are cast
 * element by element to strings. The class itself is not COM-visible; derived classes add the
 * visible class identity and their own members.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DCServiceBase : IDCServiceBase
    {
        /// <summary>
        /// Typed as the base interface. Derived classes keep their own typed reference to the same
        /// object for their extra members.
        /// </summary>
        private readonly Integration.Services.DCServices.IDCServiceBase sourceService;

        /// <summary>
        /// Protected, so only derived wrappers construct it, and each passes the same service that
        /// it stores itself.
        /// </summary>
        protected DCServiceBase([NotNull]Integration.Services.DCServices.IDCServiceBase sourceService)
        {
            this.sourceService = sourceService;
        }

        public string ServiceName { get { return sourceService.ServiceName; } }

        public Descriptors.IJobDescriptor CreateSendJob(string id)
        {
            return JobDescriptor.Create(sourceService.CreateSendJob(id));
        }

        public bool CanSend(string id)
        {
            return sourceService.CanSend(id);
        }

        public ICollectionWrapper CreateRequestNewsJobs()
        {
            return CreateJobCollection(()=>sourceService.CreateRequestNewsJobs());
        }

        public ICollectionWrapper CreateRequestNewsJobsForPeriod(string from, string to)
        {
            // Both strings are converted inside the delegate, so a conversion failure surfaces
            // when CreateJobCollection invokes it, not earlier.
            return CreateJobCollection(()=>sourceService.CreateRequestNewsJobsForPeriod(COMDateTimeRepresentation.ToLocalDateTime(from), COMDateTimeRepresentation.ToLocalDateTime(to)));
        }

        public ICollectionWrapper CreateRequestNewsJobsForAccounts(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AsAny)]
            System.Collections.IEnumerable accountIDs)
        {
            // AsAny lets COM pass any array-like value. Cast<string> throws InvalidCastException
            // at the first non-string element, and ToList copies the ids before the source service
            // is called.
            return CreateJobCollection(() => sourceService.CreateRequestNewsJobsForAccounts(accountIDs.Cast<string>().ToList()));
        }

        public ICollectionWrapper CreateRequestNewsJobsForPeriodForAccounts(string from, string to,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AsAny)]
            System.Collections.IEnumerable accountIDs)
        {
            // Arguments are evaluated left to right: from, then to, then the account id list.
            return CreateJobCollection(()=>sourceService.CreateRequestNewsJobsForPeriodForAccounts(COMDateTimeRepresentation.ToLocalDateTime(from), COMDateTimeRepresentation.ToLocalDateTime(to), accountIDs.Cast<string>().ToList()));
        }

        /// <summary>
        /// The source call arrives as a delegate and is invoked exactly once here. Its result is
        /// fully converted with ToList, so the returned wrapper keeps no reference to the source
        /// collection.
        /// </summary>
        private static ICollectionWrapper CreateJobCollection(System.Func<ICollection<IJobDescriptor>> sourceJobs)
        {
            return new CollectionWrapper(sourceJobs().Select(job => JobDescriptor.Create(job)).ToList());
        }
    }
}
