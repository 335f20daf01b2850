/*
 * Builds an ItemsRetriever for SQL Server queries, handing it the groups' DC ids, a delegate that
 * runs the query for one chunk of ids, and a chunk size of 5000.
 */
using System;
using System.Linq;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public class ItemsRetrieverFactory : IItemsRetrieverFactory
    {
        public ItemsRetrieverFactory([NotNull] ISqlQueryFormatter sqlQueryFormatter)
        {
            this.sqlQueryFormatter = sqlQueryFormatter ?? throw new ArgumentNullException(nameof(sqlQueryFormatter));
        }

        /// <summary>
        /// All four arguments must be non-null; an empty group list is accepted and gives an empty
        /// id list.
        /// </summary>
        public ItemsRetriever Create(INHibernateService hibernateService, string sqlRequest,
                                     System.Collections.Generic.IList<PackageInfoDCGroup> packageInfoDcGroups,
                                     System.Collections.Generic.IEnumerable<ScalarReturn> scalarReturns)
        {
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (sqlRequest == null)
                throw new ArgumentNullException(nameof(sqlRequest));
            if (packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));
            if (scalarReturns == null)
                throw new ArgumentNullException(nameof(scalarReturns));

            return new ItemsRetriever(
                packageInfoDcGroups.Select(dcGroup => dcGroup.DCId).ToList(),
                idsChunk =>
                hibernateService.ExecuteSqlQuery(sqlQueryFormatter.Format(sqlRequest, idsChunk),
                                                 scalarReturns).Cast<object[]>().ToList(),
                idsChunkSize);
        }

        private readonly ISqlQueryFormatter sqlQueryFormatter;

        private const int idsChunkSize = 5000;
    }
}
