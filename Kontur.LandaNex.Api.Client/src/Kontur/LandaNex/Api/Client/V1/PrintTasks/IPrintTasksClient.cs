/*
 * Contract for the print-task endpoints under an account. One call submits a technological
 * document and gets back the task the server made for it. The other call reads that task again by
 * its Guid, so its status, error or result can be checked later.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks
{
    public interface IPrintTasksClient
    {
        /// <summary>
        /// POST {v1}/accounts/{accountKey}/print-tasks/technological-document: starts printing a technological document.
        /// </summary>
        [NotNull]
        PrintTaskDTO CreateTechnologicalDocumentPrintTask([NotNull] IAccountKey accountKey, [NotNull] TechnologicalDocumentInfoDTO technologicalDocumentInfo);

        /// <summary>
        /// GET {v1}/accounts/{accountKey}/print-tasks/{printTaskId}
        /// </summary>
        [NotNull]
        PrintTaskDTO GetPrintTask([NotNull] IAccountKey accountKey, Guid printTaskId);
    }
}
