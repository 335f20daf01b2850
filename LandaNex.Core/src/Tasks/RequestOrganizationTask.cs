/*
 * For the initial transaction of a package request, makes sure the package's organization is known
 * to the account; if the account lacks it, the saving service is asked to fetch and save it. A
 * static cache of organization ids with a one-minute span, shared by all instances, skips repeated
 * work for the same organization. Every failure is logged rather than thrown.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Saving;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class RequestOrganizationTask : Task
    {
        public RequestOrganizationTask([NotNull] IOrganizationSavingService organizationSavingService)
        {
            this.organizationSavingService = organizationSavingService;
        }

        public override bool IsActual(IJob job)
        {
            // base.IsActual is not called; actuality depends only on the job being the initial
            // transaction.
            return ((IRequestPackageJob)job).IsInitialTransaction();
        }

        protected override object DoExecute(IJob job)
        {
            var requestPackageJob = (IRequestPackageJob)job;
            var packageInfo = requestPackageJob.PackageInfo;
            if (!packageInfo.OrganizationId.HasValue)
            {
                log.Warn("В пакете нет данных об организации. " + ToString(packageInfo));
                return null;
            }
            TryFindOrSaveOrganization(requestPackageJob, packageInfo);
            return null;
        }

        private void TryFindOrSaveOrganization(IRequestPackageJob requestPackageJob, PackageInfo packageInfo)
        {
            var account = requestPackageJob.GetAccount();
            var organizationId = packageInfo.GetOrganizationId();

            try
            {
                // A cache hit skips both the account lookup and the save.
                if (cache.Contains(organizationId))
                    return;
                if (account.FnsOrganizations.Find(organizationId) == null)
                    organizationSavingService.TryGetAndSaveOrganization(account, organizationId);
                // The id is cached whether the organization was found on the account or handed to
                // the saving service.
                cache.AddOrUpdate(organizationId, () => string.Empty); //не сохраняем организацию второй раз
            }
            catch (Exception e)
            {
                log.Error(string.Format("При попытке найти или сохранить организацию возникла ошибка. OrganizationId='{0}', {1}", organizationId, ToString(packageInfo)), e);
            }
        }

        private string ToString(PackageInfo packageInfo)
        {
            return $"PackageId='{packageInfo.PackageId}', DCId='{packageInfo.DCId}', TransactionName='{packageInfo.TransactionName}'";
        }

        #region fields

        private readonly IOrganizationSavingService organizationSavingService;

        private static readonly ILog log = LogManager.GetLogger("Core");
        private static readonly IMemoryCache<Guid, string> cache = new MemoryCache<Guid, string>(TimeSpan.FromMinutes(1));

        #endregion
    }
}
