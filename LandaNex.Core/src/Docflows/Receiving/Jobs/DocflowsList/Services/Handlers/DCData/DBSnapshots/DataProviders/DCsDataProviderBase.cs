/*
 * Reads rows of DC id and last change time from a table by running a subclass-supplied SQL query
 * in pages, then maps each row to DCData. Get asks the subclass for the total row count and chains
 * one query per page of MaxRowsCountInDBQueryResult rows. The queries run only as the result is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public abstract class DCsDataProviderBase : IDCsDataProvider
    {
        protected abstract long GetCount();

        protected DCsDataProviderBase(
            [NotNull] IKELiteCoreSettingsProvider settingsProvider,
            [NotNull] INHibernateService hibernateService,
            [NotNull] string sql,
            DCDataSource dataSource)
        {
            this.settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            this.hibernateService = hibernateService ?? throw new ArgumentNullException(nameof(hibernateService));
            this.sql = sql ?? throw new ArgumentNullException(nameof(sql));
            this.dataSource = dataSource;
            // Declares the two result columns by alias and NHibernate type, in the order Convert
            // reads them by index. Subclass SQL must alias its columns to these names.
            scalarReturns = new[]
                {
                    new ScalarReturn(NHibernateUtil.Guid, "DocflowId"),
                    new ScalarReturn(NHibernateUtil.UtcDateTime, "LastChangeDateTimeUTC")
                };
        }

        public IEnumerable<DCData> Get()
        {
            // The row count and the page size are read when Get is called, but the page queries
            // run later, during enumeration.
            return Convert(GetDataFromDB(GetCount(), settingsProvider.Settings.MaxRowsCountInDBQueryResult));
        }

        private IEnumerable<object[]> GetDataFromDB(long rowsInTable, long maxRowsInBatch)
        {
            var batches = Enumerable.Empty<object[]>();
            // Page starts advance by the batch size. For example, 2,500 rows with a limit of 1,000
            // give queries at offsets 0, 1,000 and 2,000. A count of zero gives no queries and an
            // empty sequence.
            for (long i = 0; i < rowsInTable; i += maxRowsInBatch)
                batches = batches.Concat(GetDataBatchFromDB(i, maxRowsInBatch));
            return batches;
        }

        private IEnumerable<object[]> GetDataBatchFromDB(long rowNumberFrom, long maxRowsInBatch)
        {
            return hibernateService
                    .ExecuteSqlQuery(sql, rowNumberFrom, maxRowsInBatch, scalarReturns)
                    .Cast<object[]>();
        }

        private IEnumerable<DCData> Convert(IEnumerable<object[]> rows)
        {
            return rows.Select(Convert);
        }

        /// <summary>
        /// Index 0 is cast to the Guid id and index 1 to the UTC time, matching the scalar return
        /// order. The source comes from this provider rather than from the row.
        /// </summary>
        private DCData Convert(object[] row)
        {
            return new DCData
                {
                    DataSource = dataSource,
                    DCId = (Guid)row[0],
                    LastChangeDateTimeUTC = (DateTime)row[1],
                };
        }

        private readonly IKELiteCoreSettingsProvider settingsProvider;
        private readonly INHibernateService hibernateService;
        private readonly string sql;
        private readonly DCDataSource dataSource;
        private readonly ScalarReturn[] scalarReturns;
    }
}
