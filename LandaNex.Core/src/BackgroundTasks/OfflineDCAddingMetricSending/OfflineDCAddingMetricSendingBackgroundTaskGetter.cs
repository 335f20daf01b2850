using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    /// <summary>
    /// Loads the stored metric tasks keyed by the account id read from each task's parameters.
    /// </summary>
    public class OfflineDCAddingMetricSendingBackgroundTaskGetter : IOfflineDCAddingMetricSendingBackgroundTaskGetter
    {
        public OfflineDCAddingMetricSendingBackgroundTaskGetter([NotNull] IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter, [NotNull] IBackgroundTaskManager backgroundTaskManager)
        {
            this.backgroundTaskParameterConverter = backgroundTaskParameterConverter ?? throw new ArgumentNullException(nameof(backgroundTaskParameterConverter));
            this.backgroundTaskManager = backgroundTaskManager ?? throw new ArgumentNullException(nameof(backgroundTaskManager));
        }

        //так как удаление задачи, как правило, происходит лишь в разовые моменты (после отправки задачи или аббонента),
        //то храним в памяти все задачи и реальное удаление из базы делаем лишь в случае, если это действительно необходимо 
        public IDictionary<Guid, BackgroundTask> GetFromBase()
        {
            // ToDictionary throws if two stored tasks carry the same account id, and a task with
            // an unreadable id throws from the converter.
            return backgroundTaskManager.GetByType(taskHandlerType).ToDictionary(GetAccountId, x => x);
        }

        private Guid GetAccountId(BackgroundTask backgroundTask)
        {
            var backgroundTaskParameters = backgroundTaskParameterConverter.ToBackgroundTaskParameters(backgroundTask.Parameters);
            return backgroundTaskParameters.AccountId;
        }

        private readonly IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter backgroundTaskParameterConverter;
        private readonly IBackgroundTaskManager backgroundTaskManager;
        private static readonly Type taskHandlerType = typeof(OfflineDCAddingMetricSendingBackgroundTaskHandler);
    }
}
