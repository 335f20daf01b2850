/*
 * Sends print-task requests through the ClientProxy that ApiClientBase provides, using routes that
 * the base Route method builds from fixed segments and the account key. Creating a task posts the
 * document info as the body and returns the task the server created. Reading a task sends a GET
 * with the task's Guid as the last route segment.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks
{
    /// <summary>
    /// Printed forms made by the server as tasks.
    /// </summary>
    public class PrintTasksClient : ApiClientBase, IPrintTasksClient
    {
        public PrintTasksClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public PrintTaskDTO CreateTechnologicalDocumentPrintTask([NotNull] IAccountKey accountKey, [NotNull] TechnologicalDocumentInfoDTO technologicalDocumentInfo)
        {
            // Arguments are checked before any route is built, so a null argument fails before any
            // request is sent, and the exception names the parameter.
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            if(technologicalDocumentInfo == null)
                throw new ArgumentNullException(nameof(technologicalDocumentInfo));
            return ClientProxy.Post<TechnologicalDocumentInfoDTO, PrintTaskDTO>(Route("accounts", accountKey, "print-tasks", "technological-document"), technologicalDocumentInfo);
        }

        [NotNull]
        public PrintTaskDTO GetPrintTask([NotNull] IAccountKey accountKey, Guid printTaskId)
        {
            if(accountKey == null)
                throw new ArgumentNullException(nameof(accountKey));
            return ClientProxy.Get<PrintTaskDTO>(Route("accounts", accountKey, "print-tasks", printTaskId));
        }
    }
}
