/*
 * Base for tasks that turn one inbox file, plus an optional warrant file, into a document
 * circulation and queue a job for it. Execute runs in a fixed order. First it builds the creation
 * parameters, checking the warrant before anything else. Then the subclass creates the
 * circulation, and the subclass adds the job and reports whether work must be started. Finally the
 * source files are deleted. Any exception along the way goes to the error logger and is rethrown.
 * Tasks are identified by the main file's full path and stay actual only while that file exists.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using IFile = TelnoVik.GARLENOR.Core.IFile;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoCore
{
    internal abstract class AutoLoadTaskBase : TaskBase
    {
        /// <summary>
        /// The file, queue editor and logger are required. The warrant file may be null, and the
        /// detector, parameter factory and execution controller are stored without checks.
        /// </summary>
        protected AutoLoadTaskBase(
            [NotNull] IFile file,
            [CanBeNull] IFile warrantFile,
            [NotNull] IJobQueueEditor jobQueueEditor,
            IWarrantTypeDetector strictWarrantTypeDetector,
            [NotNull] IErrorLogger errorLogger,
            string description,
            Func<IFile, IFile, FnsDCCreationParams> createFnsDCParamsCreator,
            IJobExecutionController jobExecutionController)
            : base(description)
        {
            if(file == null)
                throw new ArgumentNullException(nameof(file));
            if(jobQueueEditor == null)
                throw new ArgumentNullException(nameof(jobQueueEditor));
            if(errorLogger == null)
                throw new ArgumentNullException(nameof(errorLogger));

            this.file = file;
            this.warrantFile = warrantFile;
            this.jobQueueEditor = jobQueueEditor;
            this.strictWarrantTypeDetector = strictWarrantTypeDetector;
            this.errorLogger = errorLogger;
            this.createFnsDCParamsCreator = createFnsDCParamsCreator;
            this.jobExecutionController = jobExecutionController;
        }

        public override void Execute()
        {
            try
            {
                IDC documentCirculation;
                using( Performance.Logger("CreateDC").Measure())
                {
                    documentCirculation = CreateDC(CreateDCCreationParams());
                }

                using(Performance.Logger("AddJob").Measure())
                {
                    // The subclass decides whether queueing this job needs a work start; when it
                    // returns false the controller is not called.
                    var isWorkStartRequired = AddJobForDC(jobQueueEditor, documentCirculation);
                    if(isWorkStartRequired)
                        jobExecutionController.StartWork();
                }
                
                // Files are removed only after the circulation exists and the job is queued. A
                // failure in any earlier step therefore leaves the inbox file in place, and
                // IsActual stays true.
                using(Performance.Logger("Delete files").Measure())
                {
                    file.Delete();
                    // Exists is checked because the warrant is optional and may already be gone.
                    if(warrantFile != null && warrantFile.Exists)
                        warrantFile.Delete();
                }
            }
            catch(Exception e)
            {
                // The error is recorded first, and the bare throw then passes the original
                // exception on to the caller unchanged.
                errorLogger.SaveErrorInfo(e);
                throw;
            }
        }

        public override bool Equals(ITask other)
        {
            // The cast is to the base type, so tasks of two different subclasses on the same path
            // count as equal.
            var task = other as AutoLoadTaskBase;
            if(task == null)
                return false;
            return file.FullPath == task.file.FullPath;
        }

        public override int GetHashCode()
        {
            // Hashes the same path that Equals compares, keeping the two consistent for hash-based
            // collections.
            return file.FullPath.GetHashCode();
        }

        protected abstract IDC CreateDC(FnsDCCreationParams fnsDCCreationParams);

        protected abstract bool AddJobForDC([NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IDC dc);

        private FnsDCCreationParams CreateDCCreationParams()
        {
            // A warrant file must be a warrant message; any other type or a detection failure is
            // reported as a wrong warrant format.
            if(warrantFile != null)
            {
                using(var stream = warrantFile.GetStream(FileMode.Open))
                {                    
                    try
                    {
                        var warrantType = strictWarrantTypeDetector.GetWarrantType(stream);
                        if(warrantType != WarrantType.Warrant)
                            throw new WrongRepresentationWarrantFormatException();
                    }
                    catch(Exception)
                    {
                        // This catch also receives the exception thrown just above. A wrong
                        // warrant type and a detector failure both end as this one exception type,
                        // and the inner cause is not kept.
                        throw new WrongRepresentationWarrantFormatException();
                    }
                }
            }

            // Both files are handed to the factory; the warrant argument is null when there is
            // none.
            return createFnsDCParamsCreator(file, warrantFile);
        }

        /// <summary>
        /// Once Execute deletes the main file, the task reports itself as no longer actual.
        /// </summary>
        public override bool IsActual => file.Exists;

        private readonly IErrorLogger errorLogger;
        private readonly Func<IFile, IFile, FnsDCCreationParams> createFnsDCParamsCreator;
        private readonly IJobExecutionController jobExecutionController;
        private readonly IFile file;
        private readonly IFile warrantFile;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IWarrantTypeDetector strictWarrantTypeDetector;
    }
}
