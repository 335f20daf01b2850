/*
 * Builds a report exchange from a file found by the auto-load scan and queues one job for it. The
 * public constructor wires in the real utility and job factories, while the internal one takes
 * them as arguments so each piece can be replaced. The two overrides fill in the base's steps:
 * CreateDC turns the creation parameters into an exchange, and AddJobForDC picks the single job to
 * queue from the two flags.
 */
using System;
using IFile = TelnoVik.GARLENOR.Core.IFile;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoCore;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoFns
{
    internal class FnsAutoLoadTask : AutoLoadTaskBase
    {
        /// <summary>
        /// Defaults are the real report utility, check and send jobs built straight from the
        /// exchange, and creation parameters made from the file and warrant with null as the third
        /// argument.
        /// </summary>
        public FnsAutoLoadTask([NotNull] IFile file, [CanBeNull] IFile warrantFile, bool checkEnabled, bool sendingEnabled, [NotNull] IJobQueueEditor jobQueueEditor, IWarrantTypeDetector strictWarrantTypeDetector, [NotNull] IErrorLogger errorLogger, IJobExecutionController jobExecutionController)
            : this(file, warrantFile, checkEnabled, sendingEnabled, new Fns534ReportDCUtility(), jobQueueEditor, strictWarrantTypeDetector, errorLogger, dc => new CheckAutoFnsReportJob(dc), dc => new SendAutoFnsReportJob(dc), (f, w) => new FnsDCCreationParams(f, w, null), jobExecutionController)
        {
        }

        /// <summary>
        /// If file is null, the description reads with an empty path, since concatenating a null
        /// string gives empty text. Only utility is null-checked in this constructor.
        /// </summary>
        internal FnsAutoLoadTask(IFile file, IFile warrantFile, bool checkEnabled, bool sendingEnabled, IFns534ReportDCUtility utility, IJobQueueEditor jobQueueEditor, IWarrantTypeDetector strictWarrantTypeDetector, IErrorLogger errorLogger, Func<IFns534ReportDC, IJob> createCheckJob, Func<IFns534ReportDC, IJob> createSendJob, Func<IFile, IFile, FnsDCCreationParams> createFnsDCParamsCreator, IJobExecutionController jobExecutionController)
            : base(file, warrantFile, jobQueueEditor, strictWarrantTypeDetector, errorLogger, "Добавление отчета из файла \"" + (file != null ? file.FullPath : null) + "\".", createFnsDCParamsCreator, jobExecutionController)
        {
            if (utility == null)
                throw new ArgumentNullException("utility");
            this.checkEnabled = checkEnabled;
            this.sendingEnabled = sendingEnabled;
            this.createCheckJob = createCheckJob;
            this.createSendJob = createSendJob;
            this.utility = utility;
        }

        /// <summary>
        /// Creation runs inside CreateSafely. If that call does not run the lambda or catches its
        /// error, null is returned.
        /// </summary>
        protected override IDC CreateDC(FnsDCCreationParams fnsDCCreationParams)
        {
            IFns534ReportDC dc = null;
            // The lambda writes to the captured local, so dc stays null unless utility.Create
            // completes inside the wrapper.
            new AddFnsReportDCWrapper().CreateSafely(() =>
                {
                    dc = utility.Create(fnsDCCreationParams);
                }, string.Empty);
            return dc;
        }


        /// <summary>
        /// Checking takes priority. When it is on, only the check job is queued, and sending is not
        /// queued here. When both are off, nothing is queued and the result is false.
        /// </summary>
        protected override bool AddJobForDC([NotNull] IJobQueueEditor jobQueueEditor, [NotNull] IDC dc)
        {
            var nalogReportDC = dc as IFns534ReportDC;
            if (nalogReportDC == null)
                return false;
            if (checkEnabled)
                return jobQueueEditor.AddJob(createCheckJob(nalogReportDC));
            // Because of the short-circuit, createSendJob is not called at all when sending is
            // off. Otherwise the result is whatever AddJob returns.
            return sendingEnabled && jobQueueEditor.AddJob(createSendJob(nalogReportDC));
        }

        /// <summary>
        /// Fixed at construction, so every call to AddJobForDC reads the same pair of flags.
        /// </summary>
        private readonly bool checkEnabled;
        private readonly bool sendingEnabled;
        private readonly IFns534ReportDCUtility utility;
        private readonly Func<IFns534ReportDC, IJob> createCheckJob;
        private readonly Func<IFns534ReportDC, IJob> createSendJob;
    }
}
