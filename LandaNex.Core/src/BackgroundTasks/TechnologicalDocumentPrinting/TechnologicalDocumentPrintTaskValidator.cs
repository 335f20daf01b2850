/*
 * Decides what a printing run does with a print task's reported status: success lets the caller
 * continue, and every other outcome ends the run by throwing BackgroundTaskClientException. A
 * failed task, or one that has stayed in progress for more than 24 hours, first has its id cleared
 * from the background task in a transaction so that a new print task can be started. Failures with
 * certain error codes also drop the drive information for both the printed document and its
 * report. Any unlisted status throws without changing stored state.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintTaskValidator : ITechnologicalDocumentPrintTaskValidator
    {
        public TechnologicalDocumentPrintTaskValidator([NotNull] ITechnologicalDocumentPrintingDriveInformationManager documentPrintingDriveInformationManager,
                                        [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.documentPrintingDriveInformationManager = documentPrintingDriveInformationManager ?? throw new ArgumentNullException(nameof(documentPrintingDriveInformationManager));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public void Validate(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (taskData == null)
                throw new ArgumentNullException(nameof(taskData));
            if (printTask == null)
                throw new ArgumentNullException(nameof(printTask));

            switch (printTask.Status)
            {
                case PrintStatus.Success:
                    // Returning normally is the only path that lets the caller go on to load the
                    // printed form.
                    return;
                // Initializing is handled like Executing: the task keeps its id and is polled again
                // on the next run.
                case PrintStatus.Initializing:
                case PrintStatus.Executing:
                    HandleExecutingPrintTask(task, taskData, printTask);
                    break;
                case PrintStatus.Fail:
                    HandlePrintTaskWithErrorInfo(task, taskData, printTask);
                    break;
                default:
                    // Any status not listed above throws here without clearing the stored task id.
                    throw new BackgroundTaskClientException(GetExceptionMessage(printTask, taskData.DocumentToPrint.Id), null);
            }
        }

        private void HandlePrintTaskWithErrorInfo(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            // Drive information is removed before ProcessStatusRequiringTaskRecreation because
            // that call always throws, and nothing after it runs.
            RemoveDriveInformation(taskData, printTask);
            ProcessStatusRequiringTaskRecreation(task, taskData, printTask);
        }

        private void RemoveDriveInformation(TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            if (printTask.ErrorInfo == null)
                return;
            // Only these two error codes remove the records; any other code, or a null ErrorInfo,
            // leaves them in place.
            if (printTask.ErrorInfo.ErrorCode != "ResolveFailed" && printTask.ErrorInfo.ErrorCode != "DriveContentNotFound")
                return;
            // The document and the report are removed together in the single transaction that
            // RemoveFor opens.
            documentPrintingDriveInformationManager.RemoveFor(taskData.DocumentToPrint, taskData.Report);
        }

        private void ProcessStatusRequiringTaskRecreation(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            dbQueryExecutor.ExecuteInTransaction<ITechnologicalDocumentPrintingBackgroundTaskManager>(
                x => x.RemoveTaskIdFor(task, taskData.DocumentToPrint));
            // The throw comes after the transaction call returns, so the cleared id stays saved
            // even though this run fails.
            throw new BackgroundTaskClientException(GetExceptionMessage(printTask, taskData.DocumentToPrint.Id, true), null);
        }

        private void HandleExecutingPrintTask(BackgroundTask task, TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            // Within the 24-hour limit the task id stays stored and only the exception is thrown,
            // so the same print task is checked again on a later run.
            if (!IsTaskHavingExecutingStatusTooLong(taskData))
                throw new BackgroundTaskClientException(GetExceptionMessage(printTask, taskData.DocumentToPrint.Id), null);
            ProcessStatusRequiringTaskRecreation(task, taskData, printTask);
        }

        private static bool IsTaskHavingExecutingStatusTooLong(TechnologicalDocumentPrintingBackgroundTaskData taskData)
        {
            // A null PrintTaskInfo gives false, which is the case when the print task was created
            // during this same run, because the task data was built before its id was stored. For
            // example, a task created 25 hours ago gives 25h > 24h, which is true; one created 23
            // hours ago gives false.
            return taskData.PrintTaskInfo != null && DateTime.Now - taskData.PrintTaskInfo.PrintTaskCreationDateTime > TimeSpan.FromHours(24);
        }

        private string GetExceptionMessage(PrintTaskDTO printTask, Guid documentId, bool taskWillBeRecreated = false)
        {
            var taskWillBeRecreatedMessage = taskWillBeRecreated ? " Task will be recreated." : "";
            var message =
                $"Print task with id '{printTask.TaskId}' has status '{printTask.Status}' for document with id '{documentId}'.{taskWillBeRecreatedMessage}";
            if (printTask.ErrorInfo == null)
                return message;
            // For example, this produces "Print task with id 'T' has status 'Fail' for document
            // with id 'D'. Task will be recreated. Technological information: '…'", where the last
            // part is ErrorInfo's string form.
            return $"{message} Technological information: '{printTask.ErrorInfo}'";
        }

        private readonly ITechnologicalDocumentPrintingDriveInformationManager documentPrintingDriveInformationManager;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
