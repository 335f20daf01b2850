/*
 * Stores, finds and counts BadDCInfo records. Object loads and saves go through the NHibernate
 * service, while counts and first-match lookups go through the query manager. Every lookup method
 * calls Sort on each record it returns, so callers get records already sorted whichever path they
 * use. Lookups by many ids are split so that no IN query holds more than 2000 ids. GetOrCreate
 * reuses Find(PackageInfo), which queries by the package's DCId, and saves a new record only when
 * none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class BadDCInfoManager : IBadDCInfoManager
    {
        public BadDCInfoManager([NotNull] INHibernateService hibernateService, [NotNull] IQueryManager queryManager)
        {
            if(hibernateService == null)
                throw new ArgumentNullException("hibernateService");
            if(queryManager == null)
                throw new ArgumentNullException("queryManager");
            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
        }

        public long Count()
        {
            // Counts all rows by counting the Id column under an always-true condition.
            return queryManager.SelectCount(new[] {badDCsIdField}, badDCsTableType, DbExpression.True, false);
        }

        public long Count(PackageInfoTypeMark packageInfoTypeMark)
        {
            if(packageInfoTypeMark == null)
                throw new ArgumentNullException("packageInfoTypeMark");
            // Matches rows whose stored mark equals the Mark value of the given object. A null
            // mark is rejected before any query runs.
            var expression = DbExpression.FieldExpression(badDCsPackageInfoTypeMarkField, SqlOperator.Equal, packageInfoTypeMark.Mark);
            return queryManager.SelectCount(new[] {badDCsIdField}, badDCsTableType, expression, false);
        }

        public ICollection<BadDCInfo> Get(params Guid[] ids)
        {
            if(ids == null)
                throw new ArgumentNullException("ids");
            // Up to 2000 ids go in one query. Larger arrays are cut into consecutive slices: for
            // example, 4500 ids give slices starting at 0, 2000 and 4000, holding 2000, 2000 and
            // 500 ids, and their results are appended in slice order.
            if(ids.Length <= batchMaxSize)
                return Select(ids);
            var resultBadDCInfos = new List<BadDCInfo>(ids.Length);
            for(var i = 0; i < ids.Length; i += batchMaxSize)
                resultBadDCInfos.AddRange(Select(GetIdsBatch(i, batchMaxSize)));
            return resultBadDCInfos;

            List<BadDCInfo> Select(Guid[] idsToSelect)
            {
                var query = new SelectObjectListQuery(badDCsTableType)
                    {
                        WhereExpression = DbExpression.InExpression(badDCsIdField, idsToSelect)
                    };
                var badDCInfos = hibernateService.ExecuteQuery<BadDCInfo>(query);
                // Sorts each loaded record before returning it, as the single-record lookups do.
                foreach(var info in badDCInfos)
                    info.Sort();
                return badDCInfos;
            }

            Guid[] GetIdsBatch(int index, int batchMaxSize)
            {
                // Shortens the last slice to the ids left after index, so Array.Copy never reads
                // past the end of the array.
                var idsBatch = new Guid[Math.Min(ids.Length - index, batchMaxSize)];
                Array.Copy(ids, index, idsBatch, 0, idsBatch.Length);
                return idsBatch;
            }
        }

        public BadDCInfo Find(Guid badDCId)
        {
            var info = hibernateService.Find<BadDCInfo>(badDCId);
            // Null when no record has this id; Sort only runs on a found record.
            info?.Sort();
            return info;
        }

        public BadDCInfo FindByDCid(Guid dcId)
        {
            var query = new SelectObjectListQuery(badDCsTableType)
                {
                    WhereExpression = DbExpression.FieldExpression(badDCsDocumentCirculationIdField, SqlOperator.Equal, dcId)
                };
            // Only the first matching row is used, and null means no record has this DC id.
            var info = queryManager.FirstOrDefault<BadDCInfo>(query);
            info?.Sort();
            return info;
        }

        public void SaveOrUpdate(BadDCInfo badDCInfo)
        {
            if(badDCInfo == null)
                throw new ArgumentNullException("badDCInfo");
            hibernateService.SaveOrUpdate(badDCInfo);
        }

        public void Remove(Guid badDCInfoId)
        {
            // Loads the record first and removes it as an entity; an unknown id does nothing.
            var savedBadDCInfo = Find(badDCInfoId);
            if(savedBadDCInfo != null)
                Remove(savedBadDCInfo);
        }

        public void Remove(BadDCInfo badDCInfo)
        {
            if(badDCInfo == null)
                throw new ArgumentNullException("badDCInfo");
            hibernateService.Remove(badDCInfo);
        }

        private BadDCInfo CreateBadDCInfo(IAccount account, PackageInfo packageInfo)
        {
            var badDCInfo = new BadDCInfo(packageInfo, account);
            // The new record is passed to Save before it is returned to the caller.
            hibernateService.Save(badDCInfo);
            return badDCInfo;
        }

        public BadDCInfo GetOrCreate(IAccount account, PackageInfo packageInfo)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(packageInfo == null)
                throw new ArgumentNullException("packageInfo");
            // An existing record for the package's DCId wins, and account is only used when a new
            // record has to be created.
            return Find(packageInfo) ?? CreateBadDCInfo(account, packageInfo);
        }

        public BadDCInfo Find(PackageInfo packageInfo)
        {
            if(packageInfo == null)
                throw new ArgumentNullException("packageInfo");
            return FindByDCid(packageInfo.DCId);
        }

        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;

        /// <summary>
        /// Upper bound on the number of ids per IN query in Get.
        /// </summary>
        private const int batchMaxSize = 2000;

        private static readonly Type badDCsTableType = typeof(BadDCInfo);
        /// <summary>
        /// These field descriptors name the mapped members used in where expressions. Id and
        /// DocumentCirculationId are typed as Guid, while the type mark field is given no type.
        /// </summary>
        private static readonly Field badDCsIdField = new Field(badDCsTableType, "Id", typeof(Guid));
        private static readonly Field badDCsPackageInfoTypeMarkField = new Field(badDCsTableType, "packageInfoTypeMark");
        private static readonly Field badDCsDocumentCirculationIdField = new Field(badDCsTableType, "DocumentCirculationId", typeof(Guid));
    }
}
