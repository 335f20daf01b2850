/*
 * Creates and reads technological document print tasks for an account by calling the print-tasks
 * API client. Each operation builds a client from the injected factory for the given account and
 * sends the account key taken from that same account with the request. The only state shared
 * between calls is the two injected collaborators. Create turns the background task data into
 * document info first and then calls the service.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.PrintTasks;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintTasksFacade : ITechnologicalDocumentPrintTasksFacade
    {
        public TechnologicalDocumentPrintTasksFacade(
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
            [NotNull] ITechnologicalDocumentInfoCreator technologicalDocumentInfoCreator)
        {
            // Rejecting nulls here means every later call can use both fields without checking
            // them again.
            this.technologicalDocumentInfoCreator = technologicalDocumentInfoCreator ?? throw new ArgumentNullException(nameof(technologicalDocumentInfoCreator));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        /// <summary>
        /// Uploads content before calling the service. A failed create call therefore leaves
        /// uploaded files behind, and they expire through their TTL.
        /// </summary>
        public PrintTaskDTO Create(TechnologicalDocumentPrintingBackgroundTaskData taskData)
        {
            if (taskData == null)
                throw new ArgumentNullException(nameof(taskData));

            // This runs before any client is built, so a failure while building the document info
            // stops the call before the service is reached.
            var technologicalDocumentInfo = technologicalDocumentInfoCreator.CreateFor(taskData);
            var client = CreatePrintTasksClient(taskData.Account);
            // The account that selects the client also supplies the key, so the request always
            // targets the account the client was built for.
            IAccountKey accountKey = taskData.Account.GetAccountKey();
            return client.CreateTechnologicalDocumentPrintTask(accountKey, technologicalDocumentInfo);
        }

        /// <summary>
        /// Read-only lookup of an existing print task. Each call builds a fresh API client for the
        /// account.
        /// </summary>
        public PrintTaskDTO Get(IAccount account, Guid printTaskId)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            var printTasksClient = CreatePrintTasksClient(account);
            var accountKey = account.GetAccountKey();
            return printTasksClient.GetPrintTask(accountKey, printTaskId);
        }

        /// <summary>
        /// Goes through the V1 part of a client that the factory creates on each call.
        /// </summary>
        private IPrintTasksClient CreatePrintTasksClient(IAccount account)
        {
            return landaNexApiClientFactory.CreateFor(account).V1.PrintTasksClient;
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly ITechnologicalDocumentInfoCreator technologicalDocumentInfoCreator;
    }
}
