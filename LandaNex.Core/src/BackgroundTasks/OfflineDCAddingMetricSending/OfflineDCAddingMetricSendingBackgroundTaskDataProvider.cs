/*
 * Turns a stored offline-DC metric task into the data that the handler sends. GetFor parses the
 * task's string parameters through the converter into an account id and a DC count. It then loads
 * the account through the query executor and wraps both values in a BackgroundTaskData. Conversion
 * failures from the converter propagate to the caller.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskDataProvider : IOfflineDCAddingMetricSendingBackgroundTaskDataProvider
    {
        public OfflineDCAddingMetricSendingBackgroundTaskDataProvider([NotNull] IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.backgroundTaskParameterConverter = backgroundTaskParameterConverter ?? throw new ArgumentNullException(nameof(backgroundTaskParameterConverter));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public BackgroundTaskData<OfflineDCAddingMetricSendingBackgroundTaskData> GetFor(BackgroundTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            var backgroundTaskParameters = backgroundTaskParameterConverter.ToBackgroundTaskParameters(task.Parameters);
            // The account is looked up only when the id is non-empty. A task stored for no account
            // therefore yields a null Account, which the handler logs as Guid.Empty.
            var account = backgroundTaskParameters.AccountId != Guid.Empty
                              ? dbQueryExecutor.Execute<IAccountManager, Data.IAccount>(x => x.GetAccount(backgroundTaskParameters.AccountId))
                              : null;
            // The flag passed as the second argument is true on every path through this method.
            return new BackgroundTaskData<OfflineDCAddingMetricSendingBackgroundTaskData>(
                new OfflineDCAddingMetricSendingBackgroundTaskData
                {
                    Account = account,
                    OfflineDCsCount = backgroundTaskParameters.DCsCount
                },
                true);
        }

        private readonly IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
