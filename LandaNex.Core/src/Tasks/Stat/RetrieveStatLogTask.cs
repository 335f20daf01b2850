/*
 * Fetches the Stat news feed for the job's account and runs it through StatLogPackagesFiltrator.
 * GetPackageInfoList asks the job for a start time and downloads news from that time for the
 * account's abonent and user. Each item becomes a StatPackageInfo, the items are grouped into a
 * PackageInfoList, and a new list is built from the groups the filtrator keeps.
 */
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class RetrieveStatLogTask : RetrieveLogTaskChunked
    {
        public RetrieveStatLogTask([NotNull] IWebTransportFactory webTransportFactory, [NotNull] INHibernateService hibernateService, [NotNull] StatLogPackagesFiltrator filtrator)
        {
            this.webTransportFactory = webTransportFactory;
            this.hibernateService = hibernateService;
            this.filtrator = filtrator;
        }

        protected override PackageInfoList GetPackageInfoList(ILogJobBase logJob)
        {
            var account = logJob.GetAccount();
            // The start depends on the job: RetrieveStatLogJob uses the last stored package time,
            // and RetrieveStatLogAllJob uses the minimal database date.
            var from = logJob.GetFrom(account, typeof(StatPackageInfo));
            var packageInfoList = new PackageInfoList(webTransportFactory.CreateExternApiService(account).NewsService.GetNews(KE.API.TransportObjects.ExternDocflowGroupEnum.Stat, account.AbonentId, account.UserId, from).Select(StatPackageInfo.Create).Cast<PackageInfo>());
            return new PackageInfoList(filtrator.Filter(hibernateService, account, packageInfoList.Groups));
        }

        [NotNull] private readonly IWebTransportFactory webTransportFactory;
        [NotNull] private readonly INHibernateService hibernateService;
        [NotNull] private readonly StatLogPackagesFiltrator filtrator;
    }
}
