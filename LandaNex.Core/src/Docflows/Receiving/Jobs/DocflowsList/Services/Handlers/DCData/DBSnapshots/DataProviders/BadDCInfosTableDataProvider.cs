/*
 * Supplies rows of DC id and last change time from the BadDCInfos table, tagged with the
 * BadDCInfosTable source. The bad DC manager's Count tells the base class how many rows to page
 * through.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public class BadDCInfosTableDataProvider : DCsDataProviderBase
    {
        public BadDCInfosTableDataProvider(
            [NotNull] IKELiteCoreSettingsProvider settingsProvider,
            [NotNull] INHibernateService hibernateService,
            [NotNull] IBadDCInfoManager badDCManager)
            : base(settingsProvider, hibernateService, sql, DCDataSource.BadDCInfosTable)
        {
            this.badDCManager = badDCManager ?? throw new ArgumentNullException(nameof(badDCManager));
        }

        protected override long GetCount()
        {
            return badDCManager.Count();
        }

        /// <summary>
        /// The aliases DocflowId and LastChangeDateTimeUTC must match the base class's scalar
        /// returns. Ordering by Id keeps the offset-based pages consistent with one another.
        /// </summary>
        private const string sql = @"SELECT BadDCInfos.DocumentCirculationId as DocflowId, BadDCInfos.LastChangeDateTimeUTC FROM BadDCInfos ORDER BY BadDCInfos.Id";
        private readonly IBadDCInfoManager badDCManager;
    }
}
