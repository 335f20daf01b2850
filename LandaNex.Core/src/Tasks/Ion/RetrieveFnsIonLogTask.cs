/*
 * Retrieves Ion534 events for an account through the extern API news service and turns them into a
 * filtered PackageInfoList. The interval starts at the job's GetFrom for FnsIon534PackageInfo and
 * ends at the job's To, which may be null. The news are passed to the shared Filter helper with
 * FnsIon534PackageInfo.Create as the factory and the injected FnsIon534LogPackagesFiltrator.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Скорбный таск, который получает ион за определенный интервал.
    /// </summary>
    public class RetrieveFnsIonLogTask : RetrieveLogTaskChunked
    {
        public RetrieveFnsIonLogTask(IWebTransportFactory webTransportFactory, INHibernateService hibernateService,
            FnsIon534LogPackagesFiltrator fnsIon534LogPackagesFiltrator)
        {
            this.webTransportFactory = webTransportFactory;
            this.hibernateService = hibernateService;
            this.fnsIon534LogPackagesFiltrator = fnsIon534LogPackagesFiltrator;
        }

        protected override PackageInfoList GetPackageInfoList(ILogJobBase logJob)
        {
            var account = logJob.GetAccount();
            var newsService = webTransportFactory.CreateExternApiService(account).NewsService;
            // The news are requested for the Ion534 docflow group and for the account's own
            // abonent and user ids.
            var news = newsService.GetNews(ExternDocflowGroupEnum.Ion534, account.AbonentId, account.UserId, GetFromDateTime(logJob), logJob.To);

            var packageInfoList = new PackageInfoList();
            // ExternDocFlowEnum.Ion and a null argument go to Filter together with the factory and
            // filtrator. The resulting infos are joined into a fresh, empty list.
            var filtredPInfos = Filter(hibernateService, account, news, ExternDocFlowEnum.Ion,
                                       null, FnsIon534PackageInfo.Create, fnsIon534LogPackagesFiltrator);
            packageInfoList.Join(filtredPInfos);
            return packageInfoList;
        }

        private DateTime GetFromDateTime(ILogJobBase logJob)
        {
            // The package type decides which last package time is used by jobs that resume from
            // it.
            return logJob.GetFrom(logJob.GetAccount(), typeof(FnsIon534PackageInfo));
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly INHibernateService hibernateService;
        private readonly FnsIon534LogPackagesFiltrator fnsIon534LogPackagesFiltrator;
    }
}
