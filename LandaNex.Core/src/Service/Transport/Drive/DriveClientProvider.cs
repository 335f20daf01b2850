/*
 * Creates drive clients for an account over an HTTP connector that carries the account's SID. Both
 * methods build the same client, with the same API key provider and the same error logger. GetFor
 * plugs in the obsolete drive exception handler and CreateFor plugs in the general web exception
 * handler, so the method chosen decides how HTTP errors are turned into exceptions.
 */
using System;

using KE.API.ApiKeyProviders;
using KE.API.Drive;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DriveClientProvider : IDriveClientProvider
    {
        public DriveClientProvider(
            [NotNull] IConnectorsFactory connectorsFactory,
            [NotNull] DriveExceptionHandler driveExceptionHandler,
            [NotNull] IStubApiKeyProvider apiKeyProvider,
            [NotNull] IWebExceptionHandler webExceptionHandler
        )
        {
            this.connectorsFactory = connectorsFactory ?? throw new ArgumentNullException(nameof(connectorsFactory));
            this.driveExceptionHandler = driveExceptionHandler ?? throw new ArgumentNullException(nameof(driveExceptionHandler));
            this.apiKeyProvider = apiKeyProvider ?? throw new ArgumentNullException(nameof(apiKeyProvider));
            this.webExceptionHandler = webExceptionHandler ?? throw new ArgumentNullException(nameof(webExceptionHandler));
        }

        public IDriveClient GetFor(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            return new DriveClient(connectorsFactory.CreateHttpConnectorWithSID(account, Log, driveExceptionHandler), apiKeyProvider);
        }

        public IDriveClient CreateFor(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));

            return new DriveClient(connectorsFactory.CreateHttpConnectorWithSID(account, Log, webExceptionHandler), apiKeyProvider);
        }

        /// <summary>
        /// Passed to every connector. It records the failing address and the exception at error
        /// level.
        /// </summary>
        private void Log(Uri uri, Exception exception)
        {
            log.Error($"Ошибка при обращении по адресу: '{uri}'", exception);
        }

        private readonly IConnectorsFactory connectorsFactory;
        private readonly DriveExceptionHandler driveExceptionHandler;
        private readonly IStubApiKeyProvider apiKeyProvider;
        private readonly IWebExceptionHandler webExceptionHandler;

        /// <summary>
        /// Static, so every provider instance writes to the single "WinHttp" logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("WinHttp");
    }
}
