/*
 * Counts DCs added while the API cannot be reached. For each such DC it increments the count on
 * the account's metric task and saves the task. The holder supplies the task, the converter
 * round-trips its string parameters, and the background task manager persists it. The handler
 * later sends the accumulated count once access returns. Errors are logged and not passed to the
 * caller.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskManager : IOfflineDCAddingMetricSendingBackgroundTaskManager
    {
        public OfflineDCAddingMetricSendingBackgroundTaskManager([NotNull] ILandanexApiAccessChecker landanexApiAccessChecker, [NotNull] IBackgroundTaskManager backgroundTaskManager, [NotNull] IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter,
                                                                 [NotNull] IOfflineDCAddingMetricSendingBackgroundTaskHolder addingMetricSendingBackgroundTaskHolder)
        {
            this.landanexApiAccessChecker = landanexApiAccessChecker ?? throw new ArgumentNullException(nameof(landanexApiAccessChecker));
            this.backgroundTaskManager = backgroundTaskManager ?? throw new ArgumentNullException(nameof(backgroundTaskManager));
            this.backgroundTaskParameterConverter = backgroundTaskParameterConverter ?? throw new ArgumentNullException(nameof(backgroundTaskParameterConverter));
            this.addingMetricSendingBackgroundTaskHolder = addingMetricSendingBackgroundTaskHolder ?? throw new ArgumentNullException(nameof(addingMetricSendingBackgroundTaskHolder));
        }

        public void SaveOrUpdateFor(IDC dc)
        {
            // The count is kept only while the API is unreachable. With access, the method does
            // nothing, which fits the handler refusing to run without access.
            if (!landanexApiAccessChecker.HasAccess())
            {
                try
                {
                    var account = dc?.Account;
                    // A null DC or a null account goes to the holder as null, which it keys as
                    // Guid.Empty. Callers for the same account get the cached task and so lock the
                    // same object below.
                    var backgroundTask = addingMetricSendingBackgroundTaskHolder.GetFor(account);
                    // The count round-trips through the string parameters: read, add one, write
                    // back, then save. A count of 4 is stored as "5". The task is shared, so this
                    // runs under its lock.
                    lock (backgroundTask)
                    {
                        var backgroundTaskParameters = backgroundTaskParameterConverter.ToBackgroundTaskParameters(backgroundTask.Parameters);
                        backgroundTaskParameters.DCsCount++;
                        backgroundTask.UpdateParameters(backgroundTaskParameterConverter.ToDictionary(backgroundTaskParameters));
                        backgroundTaskManager.SaveOrUpdate(backgroundTask);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure from the holder, the converter or the save is logged with the DC
                    // id and not rethrown, so the caller's DC adding continues.
                    log.Error($"Error while trying to create or update task with handler '{typeof(OfflineDCAddingMetricSendingBackgroundTaskHandler)}'. [DC: '{dc?.Id}']", exception);
                }
            }
        }

        private readonly ILandanexApiAccessChecker landanexApiAccessChecker;
        private readonly IBackgroundTaskManager backgroundTaskManager;
        private readonly IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter;
        private readonly IOfflineDCAddingMetricSendingBackgroundTaskHolder addingMetricSendingBackgroundTaskHolder;
        private static readonly ILog log = LogManager.GetLogger(typeof(OfflineDCAddingMetricSendingBackgroundTaskManager));
    }
}
