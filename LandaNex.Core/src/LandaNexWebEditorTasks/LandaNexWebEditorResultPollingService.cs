/*
 * Decides how one web editor task ended. A task created more than ten days ago is reported expired
 * without any remote calls. Otherwise its account, DC and editor document id are loaded through
 * the query executor, and the document is fetched from the editor service. Its editing status
 * picks the result: a finished document has its content downloaded from drive and passed to the DC
 * updater, a cancelled one returns a cancelled status, and any other status throws a client
 * exception.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    using System;

    using JetBrains.Annotations;

    using log4net;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DCUpdaters;
    using TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.Exceptions;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using Document = TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs.Document;

    public class LandaNexWebEditorResultPollingService : IKELiteWebEditorResultPollingService
    {
        public LandaNexWebEditorResultPollingService(
            [NotNull] IDBQueryExecutor dbQueryExecutor,
            [NotNull] IKELiteWebEditorService landaNexWebEditorService,
            [NotNull] IDriveClientProvider driveClientProvider,
            [NotNull] IDCUpdater dcUpdater)
        {
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
            this.landaNexWebEditorService = landaNexWebEditorService ?? throw new ArgumentNullException(nameof(landaNexWebEditorService));
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
            this.dcUpdater = dcUpdater ?? throw new ArgumentNullException(nameof(dcUpdater));
        }

        public DocumentEditingCompletionStatus Request([NotNull] LandaNexWebEditorTask task, [NotNull] ILog log)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            if (EditorIsExpired(task))
            {
                log.Info($"Editor session for dc with id '{task.DCId}' and editor document id '{task.DocumentIdInEditor}' is expired");
                return DocumentEditingCompletionStatus.EditorExpired;
            }

            // GetFor throws LandaNexWebEditorTaskDataGettingException when the DC is missing,
            // already sent or has no account, so those tasks never reach the editor service.
            var taskData = dbQueryExecutor.Execute<IKELiteWebEditorTaskDataProvider, LandaNexWebEditorTaskData>(x => x.GetFor(task));
            var document = landaNexWebEditorService.GetDocument(taskData.Account, taskData.DocumentIdInEditor);

            switch (document.EditingStatus)
            {
                // A document still being edited is reported as a client exception rather than as a
                // status, so the handler records this attempt as failed.
                case DocumentEditingStatus.Editing:
                    throw new LandaNexWebEditorTaskClientException($"Статус документа равен '{document.EditingStatus}'", null);
                case DocumentEditingStatus.Finished:
                    // Download and update both run before the status is returned, so an exception
                    // from either replaces DocumentEdited.
                    var documentContent = DownloadDocumentContent(taskData.Account, document);
                    dcUpdater.Update(taskData.DC, documentContent);
                    return DocumentEditingCompletionStatus.DocumentEdited;
                case DocumentEditingStatus.Cancelled:
                    return DocumentEditingCompletionStatus.EditingCancelled;
                default:
                    throw new LandaNexWebEditorTaskClientException($"Неподдерживаемый статус документа при редактировании: '{document.EditingStatus}'", null);
            }
        }

        /// <summary>
        /// Uses local time and a strict comparison: a task created exactly ten days ago is not yet
        /// expired, while one created ten days and one second ago is.
        /// </summary>
        private static bool EditorIsExpired(LandaNexWebEditorTask task)
        {
            return DateTime.Now - task.CreationDateTime > TimeSpan.FromDays(10);
        }

        /// <summary>
        /// A drive client is created on each call for the task's account and reads the document's
        /// content URI.
        /// </summary>
        private IDataWithSize DownloadDocumentContent(IAccount account, Document document)
        {
            return driveClientProvider
                .CreateFor(account)
                .Download(document.ContentDriveUri);
        }

        private readonly IDBQueryExecutor dbQueryExecutor;
        private readonly IKELiteWebEditorService landaNexWebEditorService;
        private readonly IDriveClientProvider driveClientProvider;
        private readonly IDCUpdater dcUpdater;
    }
}
