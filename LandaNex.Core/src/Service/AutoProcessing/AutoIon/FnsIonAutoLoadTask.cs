/*
 * Builds an information request exchange from an auto-loaded file and queues a single send job for
 * it. Unlike the report task, there is no check step and no flag, so every exchange of the right
 * type gets a send job. The short public constructor supplies the default utility and job factory
 * and forwards to the longer one.
 */
using System;
using IFile = TelnoVik.GARLENOR.Core.IFile;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoCore;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoIon
{
    internal class FnsIonAutoLoadTask : AutoLoadTaskBase
    {
        /// <summary>
        /// The third argument of the creation parameters is always null on this path.
        /// </summary>
        public FnsIonAutoLoadTask([NotNull] IFile file, [CanBeNull] IFile warrantFile, [NotNull] IJobQueueEditor jobQueueEditor, IWarrantTypeDetector strictWarrantTypeDetector, [NotNull] IErrorLogger errorLogger, IJobExecutionController jobExecutionController)
            : this(file, warrantFile, new FnsIonDCUtility(), jobQueueEditor, strictWarrantTypeDetector, errorLogger, dc => new SendFnsAutoIonRequestJob(dc), (f, w) => new FnsDCCreationParams(f, w, null), jobExecutionController)
        {
        }

        /// <summary>
        /// A null file only shortens the description text to an empty path. The utility must not be
        /// null.
        /// </summary>
        public FnsIonAutoLoadTask([NotNull] IFile file, [CanBeNull] IFile warrantFile, [NotNull] IFnsIonDCUtility utility, [NotNull] IJobQueueEditor jobQueueEditor, IWarrantTypeDetector strictWarrantTypeDetector, [NotNull] IErrorLogger errorLogger, Func<IFnsIonDC, IJob> createSendJob, Func<IFile, IFile, FnsDCCreationParams> createFnsDCParamsCreator, IJobExecutionController jobExecutionController)
            : base(file, warrantFile, jobQueueEditor, strictWarrantTypeDetector, errorLogger, "Добавление запроса из файла \"" + (file == null ? "" : file.FullPath) + "\".", createFnsDCParamsCreator, jobExecutionController)
        {
            // The base constructor has already run by the time this check throws.
            if (utility == null)
                throw new ArgumentNullException("utility");
            this.createSendJob = createSendJob;
            this.utility = utility;
        }

        /// <summary>
        /// The call is not wrapped, so an exception from utility.Create reaches the caller of
        /// CreateDC instead of turning into a null result as in the report task.
        /// </summary>
        protected override IDC CreateDC(FnsDCCreationParams fnsDCCreationParams)
        {
            return utility.Create(fnsDCCreationParams);
        }

        /// <summary>
        /// Returns false without queueing anything when the exchange is not an IFnsIonDC.
        /// </summary>
        protected override bool AddJobForDC([NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IDC dc)
        {
            var fnsIonDC = dc as IFnsIonDC;
            if (fnsIonDC == null)
                return false;
            // createSendJob builds the job from the cast exchange, and the return value of AddJob
            // passes straight through.
            return jobQueueEditor.AddJob(createSendJob(fnsIonDC));
        }

        private readonly IFnsIonDCUtility utility;
        private readonly Func<IFnsIonDC, IJob> createSendJob;
    }
}
