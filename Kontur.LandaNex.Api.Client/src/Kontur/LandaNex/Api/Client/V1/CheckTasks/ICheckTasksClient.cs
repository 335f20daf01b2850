using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks
{
    public interface ICheckTasksClient
    {
        /// <summary>
        /// POST {v1}/accounts/{accountKey}/check-tasks: starts the check of a report.
        /// </summary>
        [NotNull]
        CheckTaskDTO CreateCheckTask([NotNull] IAccountKey accountKey, [NotNull] CheckRequestDTO request);

        /// <summary>
        /// POST {v1}/accounts/{accountKey}/warrant-check-tasks: starts the reading of a warrant.
        /// </summary>
        [NotNull]
        CheckTaskDTO CreateWarrantTask([NotNull] IAccountKey accountKey, [NotNull] CheckRequestDTO request);

        /// <summary>
        /// GET {v1}/accounts/{accountKey}/check-tasks/{taskId}
        /// </summary>
        [NotNull]
        CheckTaskDTO GetCheckTask([NotNull] IAccountKey accountKey, Guid taskId);
    }
}
