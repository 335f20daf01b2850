/*
 * Runs a SQL query over document circulations, choosing how by database server type. On SQL Server
 * the work goes to an ItemsRetriever that queries in chunks of DC ids taken from the given groups.
 * On other servers the query runs once over all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
public class DCDescriptorQueryExecutor : IDCDescriptorQueryExecutor
    {
        public DCDescriptorQueryExecutor(
            [NotNull] IItemsRetrieverFactory itemsRetrieverFactory,
            [NotNull] ISqlQueryFormatter sqlQueryFormatter)
        {
            this.itemsRetrieverFactory = itemsRetrieverFactory ?? throw new ArgumentNullException(nameof(itemsRetrieverFactory));
            this.sqlQueryFormatter = sqlQueryFormatter ?? throw new ArgumentNullException(nameof(sqlQueryFormatter));
        }

        /// <summary>
        /// All four arguments are required. sqlRequest must carry a {0} placeholder for the row
        /// condition, which SqlQueryFormatter fills in.
        /// </summary>
        public IEnumerable ExecuteSqlQuery(INHibernateService hibernateService, string sqlRequest,
                                           IList<PackageInfoDCGroup> packageInfoDcGroups,
                                           params ScalarReturn[] scalarReturns)
        {
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (sqlRequest == null)
                throw new ArgumentNullException(nameof(sqlRequest));
            if (packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));
            if (scalarReturns == null)
                throw new ArgumentNullException(nameof(scalarReturns));

            // On SQL Server (Express among its editions) the query is split into chunks of document ids; with no groups there
            // is nothing to ask for, so an empty list comes back without touching the database.
            if (hibernateService.DBServerType == ServerTypes.MSSql)
            {
                if (packageInfoDcGroups.Count() == 0)
                    return new List<object>();
                // The factory builds the retriever from the groups' DC ids only, with a fixed
                // chunk size; the groups' other data is not used.
                var itemsRetriever =
                    itemsRetrieverFactory.Create(hibernateService, sqlRequest, packageInfoDcGroups, scalarReturns);
                itemsRetriever.Process();
                return itemsRetriever.AllItems;
            }

            // With a null id list the formatter puts the always-true condition 1=1 in the
            // placeholder, so the groups are ignored here and the query is not filtered by DC.
            return hibernateService.ExecuteSqlQuery(sqlQueryFormatter.Format(sqlRequest, null), scalarReturns);
        }

        private readonly IItemsRetrieverFactory itemsRetrieverFactory;
        private readonly ISqlQueryFormatter sqlQueryFormatter;
    }
}
