/*
 * Makes sure the organization named in a docflow's metadata is known to the job's account, but
 * only while no DC with the job's DCId is stored yet. DoExecute checks a static memory cache
 * first. It then looks the organization up in the account's organizations and asks the saving
 * service to fetch it only when it is missing. Finally it caches the organization and account
 * pair. Errors from the lookup and save are logged and swallowed, and null is returned.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Saving;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class RequestLandaNexDocflowOrganizationTask<TDC>: Task where TDC : IDC
    {
        public RequestLandaNexDocflowOrganizationTask([NotNull] IDCManager<TDC> dcManager, [NotNull] IOrganizationSavingService organizationSavingService, [NotNull] IRootLogger logger)
        {
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(organizationSavingService == null)
                throw new ArgumentNullException("organizationSavingService");
            if(logger == null)
                throw new ArgumentNullException("logger");
            this.dcManager = dcManager;
            this.organizationSavingService = organizationSavingService;
            this.logger = logger;
        }

        /// <summary>
        /// The task runs only if the base check passes and no DC with the job's DCId exists yet.
        /// </summary>
        public override bool IsActual(IJob job)
        {
            if(!base.IsActual(job))
                return false;

            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            return !dcManager.Exists(docflowJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var account = docflowJob.GetAccount();
            var docflow = docflowJob.DocflowMetaData;
            var orgId = docflow.OrganizationId;
            // The key is the organization id and the account key as text; the shared static cache means
            // one lookup per id per account per minute across all jobs.
            var cacheKey = new CacheKey { Value = string.Format("{0}:{1}", orgId, account.GetAccountKey()) };
            try
            {
                // A cached id returns at once for an account that has already looked up that
                // organization.
                if(cache.Contains(cacheKey))
                    return null;

                // The saving service is called only when the account lacks an organization with
                // this id; in both cases the key is cached afterwards.
                if(account.FnsOrganizations.Find(orgId) == null)
                    organizationSavingService.TryGetAndSaveOrganization(account, orgId);
                // The key is added only after the lookup and save finish without throwing, so a
                // failed attempt leaves no entry and a later job tries again.
                cache.AddOrUpdate(cacheKey, new object());
            	return null;
            }
            catch(Exception exception)
            {
                // The log entry carries the organization id, the account key and the metadata's
                // type and id.
                logger.Error(string.Format("{0}. Error while trying to get and save organization with id '{1}' for account '{2}' while getting dc '{3}' with id '{4}'",
                                           taskName, orgId, account.GetAccountKey(), docflow.Type, docflow.Id), exception);
                return null;
            }
        }

        private class CacheKey : ICacheKey
        {
            public string Value { get; set; }
        }

        private readonly IDCManager<TDC> dcManager;
        private readonly IOrganizationSavingService organizationSavingService;
        private readonly IRootLogger logger;
    	private const string taskName = "RequestLandaNexDocflowOrganizationTask";
    	/// <summary>
    	/// As a static field of a generic class, there is one cache per TDC type, shared by all
    	/// instances for that type. It is named after the task and created with a one-minute span.
    	/// </summary>
    	private static readonly IMemoryCache<ICacheKey, object> cache = new MemoryCache<ICacheKey, object>(taskName, TimeSpan.FromMinutes(1));
    }
}
