/*
 * Gets the print task for a run, either fetching a known one by id or creating one and recording
 * its id on the background task. A newly created task that is still reported as Executing is
 * polled briefly, so a quick print can finish within the same run.
 */
using System;
using LandaNex.Common.Tools.Tools.Repeaters;
using LandaNex.Common.Tools.Tools.Repeaters.TimeIntervals;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintingFacade : ITechnologicalDocumentPrintingFacade
    {
        public TechnologicalDocumentPrintingFacade([NotNull] ITechnologicalDocumentPrintTasksFacade technologicalDocumentPrintTasksFacade, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.technologicalDocumentPrintTasksFacade = technologicalDocumentPrintTasksFacade ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintTasksFacade));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public PrintTaskDTO GetOrCreatePrintTask(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (taskData == null)
                throw new ArgumentNullException(nameof(taskData));
            // A stored print task info means a print task already exists, so this method never
            // creates a new one while PrintTaskInfo is present.
            if (taskData.PrintTaskInfo != null)
                return technologicalDocumentPrintTasksFacade.Get(taskData.Account, taskData.PrintTaskInfo.TaskId);
            return CreatePrintTask(task, taskData);
        }

        private PrintTaskDTO CreatePrintTask(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData)
        {
            var printTask = technologicalDocumentPrintTasksFacade.Create(taskData);
            // The id is saved in its own transaction before any polling, so it stays stored even
            // if the polling below fails.
            dbQueryExecutor.ExecuteInTransaction<ITechnologicalDocumentPrintingBackgroundTaskManager>(
                x => x.SetTaskId(task, taskData.DocumentToPrint, printTask.TaskId));
            // Only Executing triggers polling; a task that comes back with any other status,
            // Initializing included, is returned as it is and left to the validator.
            if (printTask.Status == PrintStatus.Executing)
                return GetPrintTask(taskData, printTask);
            return printTask;
        }
        private PrintTaskDTO GetPrintTask(TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            // Requests the status at one-second intervals while it stays Executing, stopping once
            // printTaskRequestTimeOut of five seconds has passed.
            return Repeat
                .Method(() => technologicalDocumentPrintTasksFacade.Get(taskData.Account, printTask.TaskId))
                .In(ConstantTimeIntervals.FromSeconds(1))
                .While(x => x.Status == PrintStatus.Executing)
                .StopAfter(printTaskRequestTimeOut).Result;
        }

        private readonly TimeSpan printTaskRequestTimeOut = TimeSpan.FromSeconds(5);
        private readonly ITechnologicalDocumentPrintTasksFacade technologicalDocumentPrintTasksFacade;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
