/*
 * Processes an offline-DC metric task. It requires API access, loads the task data, logs the
 * account and count, sends the metric, and then drops the account's cached task from the holder.
 * The steps run in that order, so the cache entry is removed only after a successful send.
 * Failures are normalised to the two background task exception types so that callers see only
 * those. The four collaborators are injected and null-checked in the constructor.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskHandler : IBackgroundTaskHandler
    {
        public OfflineDCAddingMetricSendingBackgroundTaskHandler([NotNull] IOfflineDCAddingMetricSender offlineDcAddingMetricSender, [NotNull] IOfflineDCAddingMetricSendingBackgroundTaskDataProvider taskDataProvider, 
                                                                 [NotNull] ILandanexApiAccessChecker landanexApiAccessChecker, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.offlineDcAddingMetricSender = offlineDcAddingMetricSender ?? throw new ArgumentNullException(nameof(offlineDcAddingMetricSender));
            this.taskDataProvider = taskDataProvider ?? throw new ArgumentNullException(nameof(taskDataProvider));
            this.landanexApiAccessChecker = landanexApiAccessChecker ?? throw new ArgumentNullException(nameof(landanexApiAccessChecker));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        /// <summary>
        /// The null checks sit outside the try, so they throw ArgumentNullException unwrapped.
        /// Anything thrown inside the try leaves as either a BackgroundTaskClientException or a
        /// BackgroundTaskServiceException.
        /// </summary>
        public void Handle(BackgroundTask task, ILog log)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }
            try
            {
                // Without API access the handler throws a service exception before it reads any
                // task data. Nothing is sent and nothing is removed.
                if (!landanexApiAccessChecker.HasAccess())
                {
                    throw new BackgroundTaskServiceException("Does not have access to api");
                }
                var taskData = taskDataProvider.GetFor(task);
                log.Info($"Send info for account '{taskData.Data?.Account?.Id ?? Guid.Empty}' with '{taskData.Data?.OfflineDCsCount}' DCs");
                offlineDcAddingMetricSender.Send(taskData.Data);
                // The removal runs only after Send returns, and it runs inside a transaction. If
                // the send fails, the holder keeps the entry, so later DC additions keep counting
                // on the same task.
                dbQueryExecutor.ExecuteInTransaction<IOfflineDCAddingMetricSendingBackgroundTaskHolder>(x => x.RemoveFor(taskData.Data?.Account));
            }
            catch (Exception exception) when (exception is BackgroundTaskClientException || exception is BackgroundTaskServiceException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Any other exception is wrapped as a client exception, with the original kept as
                // the inner exception.
                throw new BackgroundTaskClientException("Unknown exception", exception);
            }
        }

        private readonly IOfflineDCAddingMetricSender offlineDcAddingMetricSender;
        private readonly IOfflineDCAddingMetricSendingBackgroundTaskDataProvider taskDataProvider;
        private readonly ILandanexApiAccessChecker landanexApiAccessChecker;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
