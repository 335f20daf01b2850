/*
 * Provides the shared document-circulation operations of the integration services: sending and
 * checking a circulation identified by a GUID string, and requesting news jobs for all active
 * accounts, for a period, or for selected accounts. Each public operation wraps its body in
 * IntergationInvoker.Invoke. Circulations are resolved through the common core and accounts
 * through the account core, the work is handed to the type-specific core, and created jobs are
 * pushed onto the shared job queue before job descriptors are returned. Subclasses supply the core
 * and the service name, and reuse GetDC, GetAccount, the descriptor factory and the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    [ComVisible(false)]
    public abstract partial class DCServiceBase : IDCServiceBase
    {
        public abstract string ServiceName { get; }

        /// <summary>
        /// Derived services pass their own specialised core here, and it is then used as the
        /// IDCCore for every send, check and log request. Each service instance gets its own
        /// descriptor factory.
        /// </summary>
        protected DCServiceBase([NotNull] IDCCore dcCore, IDCCommonCore dcCommonCore, IAccountCore accountCore, IJobQueueManager jobQueueManager)
        {
            this.dcCore = dcCore;
            this.dcCommonCore = dcCommonCore;
            this.accountCore = accountCore;
            JobQueueManager = jobQueueManager;
            DCDescriptorFactory = new DCDescriptorFactory();
        }

        public IJobDescriptor CreateSendJob(string id)
        {
            return IntergationInvoker.Invoke(
                () =>
                    {
                        var dc = GetDC(id);
                        var job = dcCore.CreateSendJob(dc);
                        // The core may return no job; a null job is not queued, but a descriptor
                        // is still built and returned with it.
                        if (job != null)
                            JobQueueManager.AddJob(job);
                        var dcDescriptor = DCDescriptorFactory.CreateDCDescriptor(dc);
                        return JobDescriptor.Create(job, dcDescriptor);
                    });
        }

        public bool CanSend(string id)
        {
            return IntergationInvoker.Invoke(
                () =>
                    {
                        var dc = GetDC(id);
                        return dcCore.CanSend(dc);
                    });
        }

        public ICollection<IJobDescriptor> CreateRequestNewsJobs()
        {
            return IntergationInvoker.Invoke(CreateRequestNewsJobsForActiveAccounts);
        }

        public ICollection<IJobDescriptor> CreateRequestNewsJobsForPeriod(DateTime from, DateTime to)
        {
            return IntergationInvoker.Invoke(() =>
            {
                        // Only active accounts are included, and the period bounds are passed to
                        // the core unchanged.
                        return CreateNews(accountCore.GetActiveAccounts(),
                                          accounts => dcCore.RequestLogForPeriod(accounts, @from, to));
                    });
        }


        public ICollection<IJobDescriptor> CreateRequestNewsJobsForAccounts(IEnumerable<string> accountIDs)
        {
            return IntergationInvoker.Invoke(() =>
                    {
                        return CreateNews(GetAccounts(accountIDs), accounts => dcCore.RequestLog(accounts));
                    });
        }

        public ICollection<IJobDescriptor> CreateRequestNewsJobsForPeriodForAccounts(DateTime from, DateTime to, IEnumerable<string> accountIDs)
        {
            return IntergationInvoker.Invoke(
                () =>
                {
                    return CreateNews(GetAccounts(accountIDs), accounts => dcCore.RequestLogForPeriod(accounts, @from, to));
                });
        }


        public bool CanCheck([NotNull] string id)
        {
            return IntergationInvoker.Invoke(
                () =>
                    {
                        var dc = GetDC(id);
                        return dcCore.CanCheck(dc);
                    });
        }

        /// <summary>
        /// The id must be a GUID string, because new Guid throws on null or malformed text before
        /// the common core is queried.
        /// </summary>
        protected IDC GetDC(string id)
        {
            return dcCommonCore.GetDC(new Guid(id));
        }

        protected IAccount GetAccount(string accountId)
        {
            return accountCore.GetAccountById(accountId);
        }

        protected DCDescriptorFactory DCDescriptorFactory { get; private set; }
        protected IJobQueueManager JobQueueManager { get; private set; }

        /// <summary>
        /// Unknown or inactive account IDs are silently dropped, because filtering starts from the
        /// active accounts. Two IDs that parse to the same GUID, such as one value in different
        /// letter case, make ToDictionary throw. The Where is lazy, so the filter runs only when
        /// the generator enumerates it.
        /// </summary>
        private IEnumerable<IAccount> GetAccounts(IEnumerable<string> accountIDs)
        {
            IDictionary<Guid, string> accountDictionary = accountIDs.ToDictionary(id => new Guid(id));
            return accountCore.GetActiveAccounts().Where(account => accountDictionary.ContainsKey(account.Id));
        }

        /// <summary>
        /// All generated jobs are queued first, and then each job is paired with the descriptor of
        /// its circulation, found through the common core. The list is materialised so the returned
        /// collection does not re-run the query.
        /// </summary>
        private ICollection<IJobDescriptor> CreateNews(IEnumerable<IAccount> accounts, Func<IEnumerable<IAccount>, ICollection<IJob>> newsJobGenerator)
        {
            ICollection<IJob> jobs = newsJobGenerator(accounts);
            JobQueueManager.AddJobs(jobs);

            return jobs.Select(job => JobDescriptor.Create(job, job.FindDCDescriptor(dcCommonCore))).ToList();
        }

        private readonly IDCCore dcCore;
        private readonly IDCCommonCore dcCommonCore;
        private readonly IAccountCore accountCore;
    }
}
