/*
 * Retrieves the PFR letter log. For each group of organizations, it builds an events selection
 * request starting at the job's start time for PfrLetterPackageInfo and calls RequestPfrLetterLog.
 * Each transaction event becomes a PfrLetterPackageInfo. The resulting groups are filtered by
 * PfrLetterLogPackagesFiltrator, which receives the NHibernate service along with the account.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    /// <summary>
    /// Лог писем ПФР
    /// </summary>
    public class RetrievePfrLetterLogTask : RetrievePFRLogTaskBase
    {
        public RetrievePfrLetterLogTask(
            INHibernateService hibernateService,
            IAccountValidator accountValidator,
            IWebTransportFactory webTransportFactory,
            PfrLetterLogPackagesFiltrator pfrLetterLogPackagesFiltrator)
            : base(accountValidator, webTransportFactory)
        {
            this.hibernateService = hibernateService;
            this.pfrLetterLogPackagesFiltrator = pfrLetterLogPackagesFiltrator;
        }

        protected override List<PackageInfoDCGroup> Filter(IAccount account, List<PackageInfoDCGroup> groups)
        {
            // The NHibernate service is passed through so the filtrator can load DC descriptors
            // when it checks whether transactions exist.
            return pfrLetterLogPackagesFiltrator.Filter(hibernateService, account, groups);
        }

        protected override IEnumerable<OrganizationEvent> RequestLogEvents(ILogJobBase logJob,
                                                                           IAccount account, 
                                                                           IKEWebService webService,
                                                                           List<IPFROrganization> organizations)
        {
            // An empty group returns an empty array without any web call.
            if(organizations.Count == 0) return new OrganizationEvent[0];
            
            // The start time depends on the job. For example, RetrieveLetterLogAllJob gives
            // MinimalDbDateTime, while RetrieveLetterLogFromLastPackageTimeJob gives the account's
            // last package time for PfrLetterPackageInfo.
            var dateTimeFrom = logJob.GetFrom(account, typeof(PfrLetterPackageInfo));
            var request = EventsSelectionRequest.Create(dateTimeFrom, organizations);
            return webService.RequestPfrLetterLog(request).OrganizationEvents;
        }

        protected override PackageInfo Create(Guid dcId, Guid orgId, TransactionEvent transactionEvent)
        {
            // The DC id, organization id and transaction event are combined into the parameters
            // for one letter package info.
            var packageParams = PackageInfoParams.Create(dcId, orgId, transactionEvent);
            return new PfrLetterPackageInfo(packageParams);
        }

        private readonly INHibernateService hibernateService;
        private readonly PfrLetterLogPackagesFiltrator pfrLetterLogPackagesFiltrator;
    }
}
