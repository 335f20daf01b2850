/*
 * Builds an IContentsHttpDownloader bound to one server account. Each CreateFor call makes a fresh
 * HTTP connector that authenticates with a Sid and uses the shared web exception handler. It wraps
 * that connector, with the API key provider, in an HttpDownloadService and hands the service to a
 * new ContentsHttpDownloader. Nothing is cached between calls. ContentDownloader and
 * SignatureReceiver call it only when content is not inline.
 */
using System;
using KE.API.ApiKeyProviders;
using KE.API.Tools.Http;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader
{
    public class ContentsHttpDownloaderFactory : IContentsHttpDownloaderFactory
    {
        public ContentsHttpDownloaderFactory([NotNull] IConnectorsFactory connectorsFactory,
                                             [NotNull] IWebExceptionHandler exceptionHandler,
                                             [NotNull] IApiKeyProvider apiKeyProvider)
        {
            this.connectorsFactory = connectorsFactory ?? throw new ArgumentNullException("connectorsFactory");
            this.exceptionHandler = exceptionHandler ?? throw new ArgumentNullException("exceptionHandler");
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException("apiKeyProvider");
        }

        public IContentsHttpDownloader CreateFor(IServerAccount account)
        {
            if (account == null) throw new ArgumentNullException("account");

            var connector = connectorsFactory.CreateHttpConnector(account, exceptionHandler, AuthenticatorType.Sid);
            var downloadService = new HttpDownloadService(connector, apiKeyProvider, log);

            return new ContentsHttpDownloader(downloadService);
        }

        private readonly IConnectorsFactory connectorsFactory;
        private readonly IWebExceptionHandler exceptionHandler;
        private readonly IApiKeyProvider apiKeyProvider;

        /// <summary>
        /// One static logger named WinHttp is shared by every download service this factory
        /// creates.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("WinHttp");
    }
}
