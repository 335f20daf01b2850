/*
 * Supplies rows of id and last change time from the DCs table, tagged as DCsTable. The DC
 * manager's total count decides how many pages the base class requests.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public class DCsTableDataProvider : DCsDataProviderBase
    {
        public DCsTableDataProvider(
            [NotNull] IKELiteCoreSettingsProvider settingsProvider,
            [NotNull] INHibernateService hibernateService,
            [NotNull] IDCManager dcManager)
            : base(settingsProvider, hibernateService, sql, DCDataSource.DCsTable)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
        }

        protected override long GetCount()
        {
            return dcManager.GetTotalCount();
        }

        /// <summary>
        /// Id is aliased to DocflowId so the base class's scalar returns can map it, and ordering
        /// by Id keeps the offset pages from overlapping.
        /// </summary>
        private const string sql = @"SELECT DCs.Id as DocflowId, DCs.LastChangeDateTimeUTC FROM DCs ORDER BY DCs.Id";
        private readonly IDCManager dcManager;
    }
}
