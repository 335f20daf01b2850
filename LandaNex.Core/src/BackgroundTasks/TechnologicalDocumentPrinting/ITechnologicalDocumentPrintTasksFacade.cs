/*
 * Wraps print task calls on the API. Create makes a print task from task data, and Get fetches one
 * by account and print task Guid, both annotated non-null.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public interface ITechnologicalDocumentPrintTasksFacade
    {
        [NotNull]
        PrintTaskDTO Create([NotNull] TechnologicalDocumentPrintingBackgroundTaskData taskData);

        [NotNull]
        PrintTaskDTO Get([NotNull] IAccount account, Guid printTaskId);
    }
}
