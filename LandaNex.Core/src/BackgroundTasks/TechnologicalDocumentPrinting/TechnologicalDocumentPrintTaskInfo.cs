/*
 * Pairs a print task id with the time that task was created; both values are fixed at
 * construction.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintTaskInfo
    {
        public TechnologicalDocumentPrintTaskInfo(Guid taskId, DateTime printTaskCreationDateTime)
        {
            TaskId = taskId;
            PrintTaskCreationDateTime = printTaskCreationDateTime;
        }

        public Guid TaskId { get; }

        public DateTime PrintTaskCreationDateTime { get; }
    }
}
