/*
 * Stores the finished result of a print task. LoadPrintedForm downloads the result file from drive
 * storage under the task's account and maps its MIME type to a content type. The content fixer
 * then adjusts the bytes for that type, and the result is saved as a printed form document of the
 * docflow with status Done in one database transaction.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.PrintTasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting
{
    public class TechnologicalDocumentPrintTaskLoader : ITechnologicalDocumentPrintTaskLoader
    {
        public TechnologicalDocumentPrintTaskLoader([NotNull] IDriveClientProvider driveClientProvider, [NotNull] IMediaTypeToContentTypesConverter contentTypesConverter, [NotNull] IPrintedFormContentFixer contentFixer,
                                                    [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
            this.contentTypesConverter = contentTypesConverter ?? throw new ArgumentNullException(nameof(contentTypesConverter));
            this.contentFixer = contentFixer ?? throw new ArgumentNullException(nameof(contentFixer));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public void LoadPrintedForm(TechnologicalDocumentPrintingBackgroundTaskData taskData, PrintTaskDTO printTask)
        {
            if (taskData == null) throw new ArgumentNullException(nameof(taskData));
            if (printTask == null) throw new ArgumentNullException(nameof(printTask));

            // Expects a completed print task: PrintResultInfo and its ResultUri are dereferenced
            // without checks.
            var downloadedFile = driveClientProvider.CreateFor(taskData.Account).Download(printTask.PrintResultInfo.ResultUri.AbsoluteUri);
            var contentType = contentTypesConverter.GetContentType(printTask.PrintResultInfo.ResultMimeType);
            // The fixer receives the content type derived from the MIME type, so that conversion
            // has to happen first.
            var contentToSave = contentFixer.Fix(downloadedFile, contentType);
            // The save is the last step, so nothing is written if the download, conversion or
            // fixing throws.
            dbQueryExecutor.ExecuteInTransaction((IDCManager x) => x.AddPrintedFormDocument(taskData.DC, taskData.DocumentToPrint, contentToSave, contentType, PrintFormStatus.Done));
        }
        private readonly IDriveClientProvider driveClientProvider;
        private readonly IMediaTypeToContentTypesConverter contentTypesConverter;
        private readonly IPrintedFormContentFixer contentFixer;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
