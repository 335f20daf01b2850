/*
 * Checks an FNS 534 report synchronously through the API v2 docflow checker and then acts on the
 * resulting status. CheckedErrors logs the provider protocol error. When auto-sending is enabled,
 * CheckedWarnings or CheckedOK queues a SendAutoFnsReportJob for the same document circulation.
 * DoExecute returns that document circulation, which it loads from the manager at the start. Every
 * collaborator is injected and checked for null in the constructor.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    internal class CheckAutoFnsReportTask : Task
    {
        public CheckAutoFnsReportTask([NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] IFns534ReportManager dcManager,
            [NotNull] ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl,
            [NotNull] IJobQueueEditor jobQueueEditor,
            [NotNull] IJobManager jobManager,
            [NotNull] IKELiteCoreSettingsProvider settingsProvider)
        {
            // Each dependency is rejected here, so the other methods use the fields without null
            // checks.
            if (webTransportFactory == null)
                throw new ArgumentNullException("webTransportFactory");
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (checkReportApiV2TaskImpl == null)
                throw new ArgumentNullException("checkReportApiV2TaskImpl");
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            if (jobManager == null)
                throw new ArgumentNullException("jobManager");
            if (settingsProvider == null)
                throw new ArgumentNullException("settingsProvider");

            this.webTransportFactory = webTransportFactory;
            this.dcManager = dcManager;
            this.checkReportApiV2TaskImpl = checkReportApiV2TaskImpl;
            this.jobQueueEditor = jobQueueEditor;
            this.jobManager = jobManager;
            this.settingsProvider = settingsProvider;
        }

        protected override object DoExecute(IJob job)
        {
            // The cast assumes the job implements IDCJob; any other job type throws
            // InvalidCastException.
            var fnsDC = ((IDCJob)job).GetDC<IFns534ReportDC>(dcManager);
            var account = job.GetAccount();
            var service = webTransportFactory.CreateExternApiV2Service(account);
            var externService = service.Fns534ReportDocflowChecker;
            // ProcessCheckResults reads the status right after this call, so it relies on the
            // AbsolutelySync policy having finished the check first.
            checkReportApiV2TaskImpl.DoExecute(account, fnsDC, externService, CheckAsyncPolicy.AbsolutelySync);
            ProcessCheckResults(fnsDC);
            return fnsDC;
        }

        private void ProcessCheckResults(IFns534ReportDC dc)
        {
            // The two branches are independent checks, but CheckedErrors never matches the sending
            // statuses, so a report with errors is logged and never sent.
            if (dc.Fns534Status == Fns534ReportDCStatus.CheckedErrors)
            {
                LogProviderProtocolError(dc);
            }
            if (NeedToAppendSendJob(dc))
            {
                // The send job receives the injected job manager through its two-argument
                // constructor.
                jobQueueEditor.AddJob(new SendAutoFnsReportJob(dc, jobManager));
            }
        }

        private void LogProviderProtocolError([NotNull] IFns534ReportDC dc)
        {
            // Both the report's own provider protocol and the warrant's provider protocol are
            // passed, so either can supply the error message.
            var errorLogger = new ProviderProtocolErrorLogger(
                    dc.GetReport(), dc.Warrant, new IProviderProtocol[] { dc.ProviderProtocol, dc.WarrantProviderProtocol });
            // When neither protocol yields a message, nothing is saved.
            if (errorLogger.ProtocolErrorMessage != null)
            {
                errorLogger.SaveErrorInfo(errorLogger.ProtocolErrorMessage);
            }
        }

        private bool NeedToAppendSendJob(IFns534ReportDC dc)
        {
            // With SendingEnabled off, no send job is queued whatever the check status.
            if (!settingsProvider.Settings.AutoFns.SendingEnabled)
            {
                return false;
            }

            // For example, CheckedWarnings returns true here (if sending is enabled), while
            // CheckedErrors or any other status returns false.
            return dc.Fns534Status == Fns534ReportDCStatus.CheckedWarnings
                || dc.Fns534Status == Fns534ReportDCStatus.CheckedOK;
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IFns534ReportManager dcManager;
        private readonly ICheckReportApiV2TaskImpl checkReportApiV2TaskImpl;
        private readonly IJobQueueEditor jobQueueEditor;
        private readonly IJobManager jobManager;
        private readonly IKELiteCoreSettingsProvider settingsProvider;
    }
}
