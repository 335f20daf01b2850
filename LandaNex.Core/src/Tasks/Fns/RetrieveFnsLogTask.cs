/*
 * Gathers news for three report flows into one PackageInfoList. Before reading the start time, it
 * seeds the account's Fns534 package mark from the other two flows' marks if that mark is still
 * empty, so all three requests share one start time. A single KE web-service log request provides
 * the events for two flows, which are split by document-circulation type. The third flow comes
 * from the extern API news service. Each source is passed through its own filtrator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries.Report534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class RetrieveFnsLogTask : RetrieveLogTaskChunked
    {
        public RetrieveFnsLogTask(INHibernateService hibernateService, IWebTransportFactory webTransportFactory, IAccountManager accountManager,
                                  Fns705LogPackagesFiltrator fns705LogPackagesFiltrator, FnsGprReportLogPackagesFiltrator fnsGprReportLogPackagesFiltrator,
                                  Fns534LogPackagesFiltrator fns534LogPackagesFiltrator)
        {
            this.hibernateService = hibernateService;
            this.webTransportFactory = webTransportFactory;
            this.accountManager = accountManager;
            this.fns705LogPackagesFiltrator = fns705LogPackagesFiltrator;
            this.fnsGprReportLogPackagesFiltrator = fnsGprReportLogPackagesFiltrator;
            this.fns534LogPackagesFiltrator = fns534LogPackagesFiltrator;
        }

        protected override PackageInfoList GetPackageInfoList(ILogJobBase logJob)
        {
            var account = logJob.GetAccount();
            UpdateFnsMarkIfEmpty(account);
            // The Fns534 mark sets the start time for all three flows, including the two that come
            // from the KE service log.
            var from = logJob.GetFrom(account, typeof(Fns534PackageInfo));
            var service = webTransportFactory.CreateWebService(account);
            var keServiceDCEvents = RequestLog(service, "allFnsReportDCNews", from, logJob.To);
            
            var fnsExternApiNews = webTransportFactory.CreateExternApiService(account)
                                               .NewsService.GetNews(ExternDocflowGroupEnum.Friendly, account.AbonentId, account.UserId, from);
            
            var packageInfoList = new PackageInfoList();
            packageInfoList.JoinRange(GetPackageInfoGroupsRange(account, keServiceDCEvents, fnsExternApiNews));
            return packageInfoList;
        }
        
        /// <summary>
        /// The three Filter calls run lazily, only when the caller enumerates this sequence, so
        /// errors from any of them surface during that enumeration. The first two share the same KE
        /// events and are told apart by their type name strings. The third also takes a
        /// TransactionTypes dictionary.
        /// </summary>
        private IEnumerable<IEnumerable<PackageInfoDCGroup>> GetPackageInfoGroupsRange(IAccount account, 
                                    IList<ResponseNewsLogDCEvent> keserviceDCEvents, 
                                    List<ExternNewsItem> fnsExternApiNews)
        {
            yield return Filter(hibernateService, account, keserviceDCEvents, "Mns705Report", Fns705PackageInfo.Create, fns705LogPackagesFiltrator);
            yield return Filter(hibernateService, account, keserviceDCEvents, "FnsGprReport", FnsGprPackageInfo.Create, fnsGprReportLogPackagesFiltrator);
            yield return Filter(hibernateService, account, fnsExternApiNews, ExternDocFlowEnum.Fns534Report, new TransactionTypes(), 
                ExternFns534PackageInfo.Create, fns534LogPackagesFiltrator);
        }

        /// <summary>
        /// Acts only when the Fns534 mark is still the minimum database value. Min picks the
        /// earliest of the two other marks and the fixed begin time. If either other mark is itself
        /// the minimum value, the minimum wins, nothing is set and the mark stays empty. Otherwise
        /// the mark is set to that earliest date, which is never later than Fns534BeginTime.
        /// </summary>
        private void UpdateFnsMarkIfEmpty(IAccount account)
        {
            if (account.GetLastPackageTime(typeof(Fns534PackageInfo)).IsMinimunDb())
            {
                var markDate = new[] {account.GetLastPackageTime(typeof(Fns705PackageInfo)), account.GetLastPackageTime(typeof(FnsGprPackageInfo)), Fns534BeginTime}.Min();
                if (!markDate.IsMinimunDb())
                    accountManager.SetPackageMark(account, new PackageMark(markDate, typeof(Fns534PackageInfo)));
                
            }
        }

        /// <summary>
        /// Upper bound for the seeded mark, because it always takes part in the Min.
        /// </summary>
        private static readonly DateTime Fns534BeginTime = new DateTime(2010, 5, 1);
        
        private readonly INHibernateService hibernateService;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly IAccountManager accountManager;
        private readonly Fns705LogPackagesFiltrator fns705LogPackagesFiltrator;
        private readonly FnsGprReportLogPackagesFiltrator fnsGprReportLogPackagesFiltrator;
        private readonly Fns534LogPackagesFiltrator fns534LogPackagesFiltrator;
    }
}
