/*
 * Builds the FNS-ION auto-load task for each inbox file. The stored job queue editor, warrant type
 * detector and execution controller are shared by all tasks. Each task gets its own error logger
 * for its file and warrant pair.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoIon
{
    public class FnsIonAutoLoadTaskFactory : IAutoLoadTaskFactory
    {
        /// <summary>
        /// Only jobQueueEditor is checked for null. The detector and the controller are stored as
        /// given, even if null, and reach each task unchanged.
        /// </summary>
        public FnsIonAutoLoadTaskFactory([NotNull] IJobQueueEditor jobQueueEditor, IWarrantTypeDetector warrantTypeDetector, IJobExecutionController jobExecutionController)
        {
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            this.jobQueueEditor = jobQueueEditor;
            this.warrantTypeDetector = warrantTypeDetector;
            this.jobExecutionController = jobExecutionController;
        }

        public ITask Create(TelnoVik.GARLENOR.Core.IFile file, TelnoVik.GARLENOR.Core.IFile warrantFile)
        {
            return new FnsIonAutoLoadTask(file, warrantFile, jobQueueEditor, warrantTypeDetector, new AutoLoadErrorLogger(file, warrantFile), jobExecutionController);
        }

        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IWarrantTypeDetector warrantTypeDetector;
        private readonly IJobExecutionController jobExecutionController;
    }
}
