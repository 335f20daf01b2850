using System;

using KE.API.ApiKeyProviders;
using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using KE.API.Tools.Http;

using log4net;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The Extern API v2 client, rooted at the DCApiV2 address {v2}. Bodies are JSON (see ExternApiJsonInvoker); {auo} is
    /// abonent={guid}&amp;user={guid}&amp;organization={guid}; {kind} is one of fns534-report, fns534-submission,
    /// fns-ion-report, pfr-report, sfr-report, stat-report, fss4-report.
    /// Routes:
    ///   POST {v2}/{kind}/docflows   body SendDocflowRequest                                    -> Docflow (with its transactions)
    ///   POST {v2}/{kind}/docflows/{docflowId}/transactions   body SendTransactionRequest      -> Transaction
    ///   GET  {v2}/{kind}/docflows/{docflowId}/transactions/{transactionId}?{auo}[&amp;docflowType={ExternDocFlowEnum}] -> Transaction
    ///   GET  {transaction link href}                                                            -> Transaction
    ///   GET  {generate-transaction link href}/content                                           -> raw bytes of the generated document
    ///   POST {v2}/{kind}/checks?portalUser={guid}   body StartCheckRequest                      -> CheckTask (taskLinkHref set)
    ///   GET  {check task link href}                                                             -> CheckTask
    ///   GET  {content or signature link href}                                                   -> raw bytes
    /// Errors: a non-2xx status with body {"id": "urn:error:...", "message": ..., "sessionId": ...}; check task
    /// responses may carry X-Kontur-Trace-Id.
    /// </summary>
    public class ExternDocflowsApiV2Service : IExternDocflowsApiV2Service
    {
        public ExternDocflowsApiV2Service(IApiKeyProvider apiKeyProvider, Uri rootUri, IHttpConnectorBase httpConnector,
                                          ICheckTaskResponseHeadersExtractor checkTaskResponseHeadersExtractor, ILog log)
        {
            if(rootUri == null)
                throw new ArgumentNullException(nameof(rootUri));
            if(checkTaskResponseHeadersExtractor == null)
                throw new ArgumentNullException(nameof(checkTaskResponseHeadersExtractor));
            var invoker = new ExternApiJsonInvoker(httpConnector, apiKeyProvider, log);
            var root = rootUri.AbsoluteUri;
            Fns534ReportServiceApi = new ApiDocflowService<Fns534ReportDocflowDescription>(invoker, root, "fns534-report");
            Fns534SubmissionServiceApi = new ApiDocflowService<Fns534SubmissionDocflowDescription>(invoker, root, "fns534-submission");
            FnsIonReportServiceApi = new ApiDocflowService<FnsIonReportDocflowDescription>(invoker, root, "fns-ion-report");
            PfrReportServiceApi = new ApiDocflowService<PfrReportDocflowDescription>(invoker, root, "pfr-report");
            SfrReportServiceApi = new ApiDocflowService<SfrReportDocflowDescription>(invoker, root, "sfr-report");
            StatReportServiceApi = new ApiDocflowService<StatReportDocflowDescription>(invoker, root, "stat-report");
            Fss4ReportServiceApi = new ApiDocflowService<Fss4ReportDocflowDescription>(invoker, root, "fss4-report");
            Fns534ReportDocflowChecker = new ExternDocflowApiV2Checker(invoker, root, "fns534-report", checkTaskResponseHeadersExtractor);
            Fns534SubmissionDocflowChecker = new ExternDocflowApiV2Checker(invoker, root, "fns534-submission", checkTaskResponseHeadersExtractor);
            Fns534IonDocflowChecker = new ExternDocflowApiV2Checker(invoker, root, "fns-ion-report", checkTaskResponseHeadersExtractor);
            StatReportDocflowChecker = new ExternDocflowApiV2Checker(invoker, root, "stat-report", checkTaskResponseHeadersExtractor);
            FssReportDocflowChecker = new ExternDocflowApiV2Checker(invoker, root, "fss4-report", checkTaskResponseHeadersExtractor);
            LoadService = new LoadService(invoker);
        }

        public IApiDocflowService<Fns534ReportDocflowDescription> Fns534ReportServiceApi { get; }

        public IApiDocflowService<Fns534SubmissionDocflowDescription> Fns534SubmissionServiceApi { get; }

        public IApiDocflowService<FnsIonReportDocflowDescription> FnsIonReportServiceApi { get; }

        public IApiDocflowService<PfrReportDocflowDescription> PfrReportServiceApi { get; }

        public IApiDocflowService<SfrReportDocflowDescription> SfrReportServiceApi { get; }

        public IApiDocflowService<StatReportDocflowDescription> StatReportServiceApi { get; }

        public IApiDocflowService<Fss4ReportDocflowDescription> Fss4ReportServiceApi { get; }

        public IExternDocflowApiV2Checker StatReportDocflowChecker { get; }

        public IExternDocflowApiV2Checker Fns534IonDocflowChecker { get; }

        public IExternDocflowApiV2Checker Fns534ReportDocflowChecker { get; }

        public IExternDocflowApiV2Checker Fns534SubmissionDocflowChecker { get; }

        public IExternDocflowApiV2Checker FssReportDocflowChecker { get; }

        public IExternApiLoadService LoadService { get; }
    }
}
