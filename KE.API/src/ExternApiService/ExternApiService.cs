using System;

using KE.API.ApiKeyProviders;
using KE.API.Tools.Http;
using KE.API.TransportObjects;

using log4net;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The Extern API v1 client. Its description (XML, read by the caller from the DCApiV1 address) gives the links
    /// "docflows" and "news"; bodies are JSON (see ExternApiJsonInvoker); {auo} is
    /// abonent={guid}&amp;user={guid}&amp;organization={guid}; {kind} is the ExternDocFlowEnum name (Fns534Report, Stat, Ion ...).
    /// Routes:
    ///   POST {docflows}/{kind}?portalUser={guid}   body ExternSendDocflowRequest   -> docflow {id, links: [{rel: transaction type, href}]}
    ///   GET  {docflows}/{kind}/{docflowId}/transactions/{transactionId}?{auo}      -> ExternTransaction
    ///   POST {docflows}/{kind}/{docflowId}/transactions?{auo}   body ExternTransaction -> ExternTransaction (as sent)
    ///   GET  {transaction link href}                                              -> ExternTransaction
    ///   GET  {news}?group={ExternDocflowGroupEnum}&amp;abonent=&amp;user=&amp;from={ISO date}[&amp;to={ISO date}] -> ExternNewsItem[]
    /// Errors: a non-2xx status with body {"id": "urn:error:...", "message": ..., "sessionId": ...}.
    /// </summary>
    public class ExternApiService : IExternApiService
    {
        public ExternApiService(IApiKeyProvider apiKeyProvider, IHttpConnectorBase httpConnector, ExternApiServiceDescription description, ILog log)
        {
            if(description == null)
                throw new ArgumentNullException(nameof(description));
            invoker = new ExternApiJsonInvoker(httpConnector, apiKeyProvider, log);
            docflowsHref = description.GetLinkHref(DocflowsRelation);
            LoadContentService = new ExternApiLoadService();
            NewsService = new ExternApiNewsService(invoker, description.GetLinkHref(NewsRelation));
            StatReportService = new ExternApiStatReportService(invoker, docflowsHref);
            Fns534ReportService = new ExternApiFns534ReportService(invoker, docflowsHref);
            Fns534IonService = new ExternApiFns534IonService(invoker, docflowsHref);
        }

        public IExternApiLoadService LoadContentService { get; }

        public IExternApiNewsService NewsService { get; }

        public IExternApiStatReportService StatReportService { get; }

        public IExternApiFns534ReportService Fns534ReportService { get; }

        public IExternApiFns534IonService Fns534IonService { get; }

        public IExternApiDocflowService GetDocflowService(ExternDocFlowEnum docflowType)
        {
            return new ExternApiDocflowService(invoker, docflowsHref, docflowType);
        }

        public const string DocflowsRelation = "docflows";
        public const string NewsRelation = "news";

        private readonly ExternApiJsonInvoker invoker;
        private readonly string docflowsHref;
    }
}
