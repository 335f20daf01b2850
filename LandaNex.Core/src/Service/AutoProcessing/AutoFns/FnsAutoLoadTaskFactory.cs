/*
 * Builds the FNS auto-load task for each file found in the inbox, one new task per call to Create.
 * The constructor rejects a null value for any of its four collaborators and keeps them for every
 * task it builds. Create reads the check and sending switches from the settings at the moment of
 * the call. It also gives each task its own error logger, bound to the same file and warrant file
 * as the task.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoFns
{
    public class FnsAutoLoadTaskFactory : IAutoLoadTaskFactory
    {
        public FnsAutoLoadTaskFactory([NotNull] AutoFnsSettings settings, [NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IWarrantTypeDetector warrantTypeDetector, [NotNull] IJobExecutionController jobExecutionController)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            if (warrantTypeDetector == null)
                throw new ArgumentNullException("warrantTypeDetector");
            if (jobExecutionController == null)
                throw new ArgumentNullException("jobExecutionController");
            this.settings = settings;
            this.jobQueueEditor = jobQueueEditor;
            this.warrantTypeDetector = warrantTypeDetector;
            this.jobExecutionController = jobExecutionController;
        }

        /// <summary>
        /// warrantFile may be null: AutoLoadManager passes null when no companion warrant file
        /// exists, and the value goes to the task and its logger as is.
        /// </summary>
        public ITask Create(TelnoVik.GARLENOR.Core.IFile file, TelnoVik.GARLENOR.Core.IFile warrantFile)
        {
            return new FnsAutoLoadTask(file, warrantFile, settings.CheckEnabled, settings.SendingEnabled, jobQueueEditor, warrantTypeDetector, new AutoLoadErrorLogger(file, warrantFile), jobExecutionController);
        }

        private readonly AutoFnsSettings settings;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IWarrantTypeDetector warrantTypeDetector;
        private readonly IJobExecutionController jobExecutionController;
    }
}
