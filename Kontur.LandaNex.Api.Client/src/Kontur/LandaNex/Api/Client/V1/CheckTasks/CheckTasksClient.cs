/*
 * Starts report and warrant checks by posting a CheckRequestDTO under the account and reads a
 * task's state by its id with a GET. Every call goes through the proxy and answers with a
 * CheckTaskDTO. The TaskId in that answer is what GetCheckTask takes.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks
{
    /// <summary>
    /// Checks of reports and warrants, run by the server as tasks.
    /// </summary>
    public class CheckTasksClient : ApiClientBase, ICheckTasksClient
    {
        public CheckTasksClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public CheckTaskDTO CreateCheckTask([NotNull] IAccountKey accountKey, [NotNull] CheckRequestDTO request)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            // The answer is the task as the server created it. Its Status and Result may be read
            // again later through GetCheckTask with the returned TaskId.
            return ClientProxy.Post<CheckRequestDTO, CheckTaskDTO>(Route("accounts", accountKey, "check-tasks"), request);
        }

        [NotNull]
        public CheckTaskDTO CreateWarrantTask([NotNull] IAccountKey accountKey, [NotNull] CheckRequestDTO request)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(request == null)
                throw new ArgumentNullException(nameof(request));
            // This takes the same body and gives the same answer type as CreateCheckTask. Only the
            // route differs: warrant-check-tasks instead of check-tasks.
            return ClientProxy.Post<CheckRequestDTO, CheckTaskDTO>(Route("accounts", accountKey, "warrant-check-tasks"), request);
        }

        [NotNull]
        public CheckTaskDTO GetCheckTask([NotNull] IAccountKey accountKey, Guid taskId)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            // taskId becomes a path segment and no body is sent, so a repeated call only reads the
            // task's current state.
            return ClientProxy.Get<CheckTaskDTO>(Route("accounts", accountKey, "check-tasks", taskId));
        }
    }
}
