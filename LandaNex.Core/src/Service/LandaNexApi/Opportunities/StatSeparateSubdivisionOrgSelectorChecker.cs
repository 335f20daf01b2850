/*
 * Decides whether the separate-subdivision organization selector is on for an account and mirrors
 * that decision into the local user permissions. The first call for an account goes through the
 * memory cache to read the flag from the opportunities provider, then sets or removes the
 * permission in a database transaction. Later calls return the cached value without touching the
 * server or the database.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public class StatSeparateSubdivisionOrgSelectorChecker : IStatSeparateSubdivisionOrgSelectorChecker
    {
        public StatSeparateSubdivisionOrgSelectorChecker([NotNull] IDBQueryExecutor dbQueryExecutor, [NotNull] IOpportunitiesProvider opportunitiesProvider, [NotNull] IMemoryCache<StatSeparateSubdivisionOrgCacheKey, bool> cache)
        {
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.opportunitiesProvider = opportunitiesProvider ?? throw new ArgumentNullException(nameof(opportunitiesProvider));
            this.cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        public bool OpportunityEnabled(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            return cache.GetOrAdd(new StatSeparateSubdivisionOrgCacheKey(account), () => UpdateAdjustment(account));
        }

        /// <summary>
        /// When the server answers, its flag wins and is written to the database, so the stored
        /// permission always matches the last value the server gave.
        /// </summary>
        private bool UpdateAdjustment(IAccount account)
        {
            try
            {
                var opportunityEnabled = opportunitiesProvider.Get(account).StatSeparateSubdivisionOrgSelector;

                if(opportunityEnabled)
                    dbQueryExecutor.ExecuteInTransaction<IUserPermissionsManager>(x => x.Set(account, "StatSeparateSubdivisionOrgSelector"), false);
                else
                    dbQueryExecutor.ExecuteInTransaction<IUserPermissionsManager>(x => x.Remove(account, "StatSeparateSubdivisionOrgSelector"), false);

                return opportunityEnabled;
            }
            catch
            {
                // If the server request or the database write throws, the stored permission is
                // read instead, so the account keeps its previous state. GetOrAdd caches this
                // fallback just like a server answer.
                return dbQueryExecutor.Execute<IUserPermissionsManager, bool>(x => x.Get(account, "StatSeparateSubdivisionOrgSelector"));
            }
        }

        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IOpportunitiesProvider opportunitiesProvider;
        private readonly IMemoryCache<StatSeparateSubdivisionOrgCacheKey, bool> cache;
    }
}
