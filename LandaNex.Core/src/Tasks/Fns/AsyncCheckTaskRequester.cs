/*
 * Gets the current state of a check task for a stored async task. It parses the task's ExternalId
 * as a Guid and asks the check-tasks facade adapter for that id within the task's DC.
 */
using System;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class AsyncCheckTaskRequester : IAsyncCheckTaskRequester
    {
        public AsyncCheckTaskRequester([NotNull] ICheckTasksFacadeAdapter checkTasksFacadeAdapter)
        {
            this.checkTasksFacadeAdapter = checkTasksFacadeAdapter ?? throw new ArgumentNullException(nameof(checkTasksFacadeAdapter));
        }

        public CheckTask Request(AsyncTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));
            // ExternalId must parse as a Guid. Any other value, null included, fails TryParse and
            // falls through to the exception below.
            if(Guid.TryParse(task.ExternalId, out var taskId))
                return checkTasksFacadeAdapter.GetFor(task.DC, taskId);
            // The message carries the account identifiers and the DC id so the failing task can be
            // traced.
            throw new ApplicationException(
                string.Format(
                    "Невозможно запросить состояние задачи проверки. Отсутствует необходимая информация. (Техническая информация: PortalUserId='{0}'), AbonentId='{1}', UserId='{2}', DCId='{3}')"
                  , task.Account.PortalUserId, task.Account.AbonentId, task.Account.UserId, task.DC.Id));
        }

        private readonly ICheckTasksFacadeAdapter checkTasksFacadeAdapter;
    }
}
