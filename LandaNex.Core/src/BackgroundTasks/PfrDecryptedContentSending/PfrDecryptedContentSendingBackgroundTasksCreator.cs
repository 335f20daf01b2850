/*
 * Creates and saves a background task that will send a document's decrypted content;
 * PfrDecryptedContentSendingBackgroundTaskHandler handles it later. It stores the document id as
 * the only parameter, through the same converter the data provider later uses to read it back. It
 * saves the task through the background task manager. Failures while building or saving are logged
 * and return null instead of throwing, so callers must check the result. A null document is the
 * only case that throws.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PfrDecryptedContentSendingBackgroundTasksCreator : IPfrDecryptedContentSendingBackgroundTasksCreator
    {
        public PfrDecryptedContentSendingBackgroundTasksCreator([NotNull] IPfrDecryptedContentSendingBackgroundTaskParametersConverter parametersConverter,
                                                                [NotNull] IBackgroundTaskManager                                       backgroundTaskManager,
                                                                [NotNull] IRootLogger                                                  log)
        {
            this.parametersConverter   = parametersConverter   ?? throw new ArgumentNullException(nameof(parametersConverter));
            this.backgroundTaskManager = backgroundTaskManager ?? throw new ArgumentNullException(nameof(backgroundTaskManager));
            this.log                   = log                   ?? throw new ArgumentNullException(nameof(log));
        }

        public BackgroundTask CreateSafely([NotNull] IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            try
            {
                // The handler type recorded on the task links it back to
                // PfrDecryptedContentSendingBackgroundTaskHandler.
                var task = new BackgroundTask(taskHandlerType);
                var parameters = new PfrDecryptedContentSendingBackgroundTaskParameters
                {
                    DocumentId = document.Id
                };
                task.SetParameters(parametersConverter.ToDictionary(parameters));
                backgroundTaskManager.SaveOrUpdate(task);
                return task;
            }
            catch(Exception exception)
            {
                // The message names the handler type and the document id, so a task that failed to
                // be created can be traced to its document.
                log.Error($"Error while trying to save task with handler '{taskHandlerType}'. [DocumentId: '{document.Id}']", exception);
                return null;
            }
        }

        private readonly Type taskHandlerType = typeof(PfrDecryptedContentSendingBackgroundTaskHandler);
        private readonly IPfrDecryptedContentSendingBackgroundTaskParametersConverter parametersConverter;
        private readonly IBackgroundTaskManager backgroundTaskManager;
        private readonly IRootLogger log;
    }
}
