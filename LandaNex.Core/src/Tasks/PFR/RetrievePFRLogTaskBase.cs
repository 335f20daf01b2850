/*
 * Turns a remote PFR log into a list of package info groups. GetPackageInfoList updates the
 * account, builds a web service and hands the account's PFR organizations to a group processor
 * sized by the PfrOrgsPerLogRequest setting. That processor calls the subclass's RequestLogEvents
 * for each group it is given. Organization events that report success are flattened into DC
 * events, and each DC event becomes one group with a single package per package id. The subclass's
 * Filter makes the final selection, and the subclass also decides how each transaction event
 * becomes a PackageInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public abstract class RetrievePFRLogTaskBase : RetrieveLogTaskBase
    {
        protected RetrievePFRLogTaskBase(
            IAccountValidator accountValidator,
            IWebTransportFactory webTransportFactory)
        {
            this.accountValidator = accountValidator;
            this.webTransportFactory = webTransportFactory;
        }

        /// <summary>
        /// Organization events with Success false contribute nothing, and each remaining DC event
        /// yields exactly one group, in input order; empty input gives an empty list.
        /// </summary>
        internal List<PackageInfoDCGroup> Create(IEnumerable<OrganizationEvent> events)
        {
            return GetSuitableDCEvents(events).Select(GetPackageInfoDCGroup).ToList();
        }

        protected override PackageInfoList GetPackageInfoList(ILogJobBase logJob)
        {
            var account = logJob.GetAccount();
            // The account is updated before the web service is created and the events are
            // requested, so both steps see the updated account.
            accountValidator.Update(account);

            var webService = webTransportFactory.CreateWebService(account);

            var events = GetEvents(logJob, account, webService);
            var groups = Create(events);
            return new PackageInfoList(Filter(account, groups));
        }

        protected abstract List<PackageInfoDCGroup> Filter(IAccount account, List<PackageInfoDCGroup> groups);
        protected abstract IEnumerable<OrganizationEvent> RequestLogEvents(ILogJobBase logJob, IAccount account, IKEWebService webService, List<IPFROrganization> organizations);

        private IEnumerable<OrganizationEvent> GetEvents(ILogJobBase logJob, IAccount account, IKEWebService webService)
        {
            // Process must finish before OrganizationEvents is read, because that list is only
            // filled by ProcessGroup calls made during processing.
            var processor = new RetrieveLogGroupProcessor(this, logJob, account, webService);
            processor.Process();
            return processor.OrganizationEvents;
        }

        private IEnumerable<DCEvent> GetSuitableDCEvents(IEnumerable<OrganizationEvent> events)
        {
            return events.Where(x => x.Success).SelectMany(x => x.DCEvents);
        }

        /// <summary>
        /// Duplicate package ids inside one DC event collapse to the earliest entry. For example,
        /// two events for the same id at 10:00 and then 09:00 leave the 09:00 one. With equal
        /// times, the first one seen stays.
        /// </summary>
        private PackageInfoDCGroup GetPackageInfoDCGroup(DCEvent dcEvent)
        {
            var dict = new Dictionary<Guid, PackageInfo>();
            foreach(var transactionEvent in dcEvent.TransactionEvents)
            {
                var info = Create(dcEvent.DCId, dcEvent.OrgId, transactionEvent);
                PackageInfo infoOld;
                if(!dict.TryGetValue(info.PackageId, out infoOld) || infoOld.PackageDateTime > info.PackageDateTime)
                {
                    dict[info.PackageId] = info;
                }
            }
            return new PackageInfoDCGroup(dcEvent.DCId, dict.Values.ToArray());
        }

        protected abstract PackageInfo Create(Guid dcId, Guid orgId, TransactionEvent transactionEvent);

        private readonly IAccountValidator accountValidator;
        private readonly IWebTransportFactory webTransportFactory;

        private class RetrieveLogGroupProcessor : GroupProcessor<IPFROrganization>
        {
            public RetrieveLogGroupProcessor(
                RetrievePFRLogTaskBase task,
                ILogJobBase logJob,
                IAccount account,
                IKEWebService webService)
                : base(account.PfrOrganizations.Count, LandaNexCoreSettingsProvider.Instance.Settings.PfrOrgsPerLogRequest)
            {
                this.task = task;
                this.logJob = logJob;
                this.account = account;
                this.webService = webService;
                // The organizations are fetched once here, and GetItem reads them from this list
                // by index.
                orgsAll = account.PfrOrganizations.GetAll();
            }

            public IEnumerable<OrganizationEvent> OrganizationEvents { get { return organizationEvents; } }

            protected override IPFROrganization GetItem(int index)
            {
                return orgsAll[index];
            }

            /// <summary>
            /// Events from each group are appended, so OrganizationEvents accumulates the results
            /// of every group processed, in processing order.
            /// </summary>
            protected override void ProcessGroup(List<IPFROrganization> orgs)
            {
                var events = task.RequestLogEvents(logJob, account, webService, orgs);
                organizationEvents.AddRange(events);
            }

            private readonly RetrievePFRLogTaskBase task;
            private readonly ILogJobBase logJob;
            private readonly IAccount account;
            private readonly IKEWebService webService;

            private readonly List<OrganizationEvent> organizationEvents = new List<OrganizationEvent>();
            private readonly IList<IPFROrganization> orgsAll;
        }
    }
}
